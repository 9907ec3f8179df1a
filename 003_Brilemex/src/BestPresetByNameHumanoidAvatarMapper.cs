/*
 * Picks the bone preset whose names best match a loaded model's hierarchy and turns it into a
 * humanoid bone mapping. Map asks FindBestPreset for the winning preset, then looks up each of its
 * bone names under the model root again. It keeps the transforms that pass the same finger filter
 * used in scoring. FindBestPreset ranks only the presets in Presets, so that list must be filled
 * before Map runs.
 */
using System.Collections.Generic;
using System.Linq;
using TriLibCore;
using TriLibCore.Extensions;
using TriLibCore.General;
using TriLibCore.Mappers;
using UnityEngine;

namespace Brilemex
{
    public sealed class BestPresetByNameHumanoidAvatarMapper : HumanoidAvatarMapper
    {
        /// <summary>
        /// Candidate presets; callers fill this list, and only its contents are ranked.
        /// </summary>
        private readonly List<AvatarPresets.BonePreset> presets = new();
        public List<AvatarPresets.BonePreset> Presets => presets;

        public override Dictionary<BoneMapping, Transform> Map(AssetLoaderContext assetLoaderContext)
        {
            var output = new Dictionary<BoneMapping, Transform>();
            // The filter accepts every object here, so all name matches count toward the ranking.
            var bestPreset = FindBestPreset(assetLoaderContext.RootGameObject, _ => true);
            foreach (var (bone, boneName) in bestPreset.BoneMappings)
            {
                // FindChild is tried first, and FindDeepChild searches deeper only when it returns
                // null.
                var transform = TransformExtensions.FindChild(assetLoaderContext.RootGameObject.transform, boneName, false) ??
                                assetLoaderContext.RootGameObject.transform.FindDeepChild(boneName, StringComparisonMode.LeftEqualsRight, true);
                if (transform != null)
                {
                    // A finger slot whose matched transform has 'toe' in its name counts as not
                    // found, so a toe cannot fill a finger.
                    if (BoneGroups.FingerBones.Contains(bone) == false || transform.name.Contains("toe") == false)
                    {
                        output.Add(
                            new BoneMapping(bone, new HumanLimit { useDefaultValues = true }, new[] { boneName }),
                            transform);
                        continue;
                    }
                }

                // A missing optional bone is simply left out. A missing required bone logs a
                // warning and empties the result, so Map returns an empty dictionary rather than a
                // partial one.
                if (HumanTrait.RequiredBone((int)bone))
                {
                    Debug.LogWarning($"Could not find bone '{bone}'");
                    output.Clear();
                    break;
                }
            }

            return output;
        }

        public AvatarPresets.BonePreset FindBestPreset(GameObject obj,
            System.Predicate<GameObject> filterHumanoidRigs)
        {
            // Holds, per preset, the required bones found and all mapped bones found. Add throws
            // if the same preset appears twice in Presets.
            var mappingsToBoneCounts =
                new Dictionary<AvatarPresets.BonePreset, (int trackingBonesFound, int boneMappingsFound)>();
            foreach (var preset in Presets)
            {
                mappingsToBoneCounts.Add(preset, (0, 0));
            }

            foreach (var preset in Presets)
            {
                foreach (var (bone, boneName) in preset.BoneMappings)
                {
                    var tr = TransformExtensions.FindChild(obj.transform, boneName, false) ??
                             obj.transform.FindDeepChild(boneName, StringComparisonMode.LeftEqualsRight, true);
                    if (tr != null && filterHumanoidRigs(tr.gameObject))
                    {
                        if (BoneGroups.FingerBones.Contains(bone) == false || tr.name.Contains("toe") == false)
                        {
                            // Each accepted match adds one to the total, but only bones that
                            // HumanTrait marks as required add to the first count.
                            mappingsToBoneCounts[preset] = (
                                mappingsToBoneCounts[preset].trackingBonesFound +
                                (HumanTrait.RequiredBone((int)bone) ? 1 : 0),
                                mappingsToBoneCounts[preset].boneMappingsFound + 1);
                        }
                    }
                }
            }

            // Required matches decide first and total matches break ties, so 15/20 loses to 15/25
            // but beats 14/30. First throws when Presets is empty.
            return mappingsToBoneCounts.OrderByDescending(p => p.Value.trackingBonesFound)
                .ThenByDescending(p => p.Value.boneMappingsFound).First().Key;
        }
    }
}

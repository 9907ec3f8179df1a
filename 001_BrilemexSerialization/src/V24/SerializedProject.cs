/*
 * Defines the version-24 project data model and upgrades a version-23 project into it.
 * SerializedProject.Upgrade is the entry point: it walks the old tree top-down and hands each list
 * element or nested object to that type's own static Upgrade. A field added to a nested type
 * therefore needs handling only in that type's Upgrade. Most nested objects are rebuilt, but some
 * members, such as pose offsets, carry over as the same instance. Brilemex.Upgrade is the step
 * that derives data rather than copying it, because it classifies each model by its path.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Linq;
using UnityEngine;

namespace Brilemex.Serialization.V24
{
    public sealed class SerializedProject
    {
        [NotNull]
        public List<HumanAnimation> HumanAnimations { get; set; }

        [NotNull]
        public List<FacialAnimation> FacialAnimations { get; set; }

        [NotNull]
        public List<LipSyncAnimation> LipSyncAnimations { get; set; }

        [NotNull]
        public List<AudioClipAnimation> AudioClipAnimations { get; set; }

        [NotNull]
        public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }

        [NotNull]
        public List<VideoAnimation> VideoAnimations { get; set; }

        /// <summary>
        /// Copied unchanged, so take numbering continues from where the V23 project left off.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }

        [NotNull]
        public List<Brilemex> Brilemexs { get; set; }

        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }

        [NotNull]
        public List<MeshFromTexture> SkyboxTextures { get; set; }

        [NotNull]
        public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        [CanBeNull]
        public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// Builds a new V24 project from a non-null V23 project by projecting each list element by
        /// element with LINQ. An empty old list gives an empty new list in the same order, while a
        /// null list makes Select throw.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V23.SerializedProject old) {
            // World pose animations are filled from the old triangulated pose animations. The
            // directional light stays null when the old project had none, and it is the only
            // member marked as optional.
            return new SerializedProject {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                WorldPoseAnimations = old.TriangulatedPoseAnimations.Select(WorldPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight != null ? SerializableDirectionalLight.Upgrade(old.DirectionalLight) : null
            };
        }
    }

    public sealed class Brilemex
    {
        public int Id { get; set; }
        
        /// <summary>
        /// Not present in V23 data; Upgrade derives it from the old path.
        /// </summary>
        public BrilemexModelType ModelType { get; set; }

        /// <summary>
        /// For demo-asset models this holds only the file name after upgrade; other models keep the
        /// full old path.
        /// </summary>
        [NotNull]
        public string Path { get; set; }

        public Vector3 FootOffset { get; set; }

        public Vector3 RotationOffset { get; set; }

        public Vector3 PositionOffset { get; set; }

        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        [NotNull]
        public EyeRemapValues LeftEyeRemapValues { get; set; }

        [NotNull]
        public EyeRemapValues RightEyeRemapValues { get; set; }

        /// <summary>
        /// Upgrade assigns the old dictionary itself, so the V23 and V24 objects share one
        /// instance.
        /// </summary>
        [NotNull]
        public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

        public bool EnforceTPoseOnImport { get; set; }

        [NotNull]
        public string UserName { get; set; }

        /// <summary>
        /// Classifies the model and copies its settings. A path ending in RPM_Male01.glb becomes
        /// Default. Otherwise, if the three enclosing folders are, from innermost outward,
        /// Characters, DemoAssets and StreamingAssets, it becomes DemoAsset; anything else stays
        /// Imported. For example, .../StreamingAssets/DemoAssets/Characters/Hero.glb is a demo
        /// asset stored as Hero.glb.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V23.Brilemex old) {
            var modelType = BrilemexModelType.Imported;
            // The Default check runs first and is a case-sensitive suffix match, so it wins even
            // for a file that also sits in the demo folder.
            if (old.Path.EndsWith("RPM_Male01.glb")) {
                modelType = BrilemexModelType.Default;
            } else if (System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(old.Path)) == "Characters"
                  && System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(old.Path))) == "DemoAssets"
                  && System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(old.Path)))) == "StreamingAssets") {
                modelType = BrilemexModelType.DemoAsset;
                // This writes back into the V23 object passed in, so the caller's old data changes
                // too. The initializer below then reads the shortened path.
                old.Path = System.IO.Path.GetFileName(old.Path);
            }
            
            return new Brilemex {
                Id = old.Id,
                ModelType = modelType,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
                PositionOffset = old.PositionOffset
            };
        }
    }

    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }

        public float MaxVertical { get; set; }

        public float MinHorizontal { get; set; }

        public float MaxHorizontal { get; set; }
        
        /// <summary>
        /// Copies the four limits as they are; old must be non-null because it is dereferenced
        /// directly.
        /// </summary>
        public static EyeRemapValues Upgrade(V23.EyeRemapValues old) => new EyeRemapValues {
            MinVertical = old.MinVertical,
            MaxVertical = old.MaxVertical,
            MinHorizontal = old.MinHorizontal,
            MaxHorizontal = old.MaxHorizontal
        };
    }

    public sealed class RemappingBlendShapeApple
    {
        [NotNull]
        public string AppleName { get; set; }

        public float MinRemapping { get; set; }

        public float MaxRemapping { get; set; }
        
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V23.RemappingBlendShapeApple old) =>
            new RemappingBlendShapeApple {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
    }
}

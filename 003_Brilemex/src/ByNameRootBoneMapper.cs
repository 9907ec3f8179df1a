/*
 * Chooses an avatar's root bone by trying a list of candidate names against its bones, and falls
 * back to the base RootBoneMapper when no name matches.
 */
using System.Collections.Generic;
using TriLibCore;
using TriLibCore.General;
using TriLibCore.Mappers;
using TriLibCore.Utils;
using UnityEngine;

namespace Brilemex
{
    public class ByNameRootBoneMapper : RootBoneMapper
    {
        private readonly List<string> boneNames = new List<string>();
        public List<string> BoneNames => boneNames;

        public override Transform Map(AssetLoaderContext assetLoaderContext, IList<Transform> avatarBones)
        {
            if (BoneNames != null)
            {
                // Names are tried in list order, so an earlier name wins even if a later one also
                // matches. With names Hips then Root, a bone named Hips is returned even when Root
                // exists.
                for (var i = 0; i < BoneNames.Count; i++)
                {
                    var rootBoneName = BoneNames[i];
                    var rootBone = FindByName(avatarBones, rootBoneName);
                    if (rootBone != null)
                    {
                        return rootBone;
                    }
                }
            }

            // Reached when the list is empty or no name matched any bone.
            return base.Map(assetLoaderContext, avatarBones);
        }

        private static Transform FindByName(IList<Transform> avatarBones, string name)
        {
            // Returns the first bone, in avatarBones order, whose name matches, or null.
            for (var i = 0; i < avatarBones.Count; i++)
            {
                var avatarBone = avatarBones[i];
                if (StringComparer.Matches(StringComparisonMode.LeftEqualsRight, true, avatarBone.name, name))
                {
                    return avatarBone;
                }
            }

            return null;
        }
    }
}

/*
 * Maps each salient region to the humanoid bones it covers and answers whether a given DCC bone
 * falls in a region. IsBoneInRegion handles the four limb bend goals itself and defers every other
 * bone to GetBonesForRegion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brilemex.AnimationIO;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex {
    public static class SalientRegionExtensions {
        /// <summary>
        /// Face returns an empty list, so IsBoneInRegion is false for every non-bend-goal bone in
        /// that region; a value outside the four named regions throws.
        /// </summary>
        public static IReadOnlyList<HumanBodyBones> GetBonesForRegion(this SalientRegion region) {
            switch (region) {
                case SalientRegion.Body:
                    return BoneGroups.CoreBodyBones;
                case SalientRegion.Face:
                    return Array.Empty<HumanBodyBones>();
                case SalientRegion.LeftFingers:
                    return BoneGroups.LeftFingerBones;
                case SalientRegion.RightFingers:
                    return BoneGroups.RightFingerBones;
                default:
                    throw new ArgumentOutOfRangeException(nameof(region), region, null);
            }
        }

        public static bool IsBoneInRegion(this SalientRegion region, DccBoneName bone) {
            switch (bone) {
                case DccBoneName.LeftArmBendGoal:
                case DccBoneName.RightArmBendGoal:
                case DccBoneName.LeftLegBendGoal:
                case DccBoneName.RightLegBendGoal:
                    return region == SalientRegion.Body;
                default:
                    // Other DCC bones are cast by numeric value to HumanBodyBones before the
                    // lookup. An unknown region throws here, but not in the bend-goal branch
                    // above.
                    return region.GetBonesForRegion().Contains((HumanBodyBones)bone);
            }
        }
    }
}

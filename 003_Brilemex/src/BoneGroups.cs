using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using B = UnityEngine.HumanBodyBones;

namespace Brilemex
{
    /// <summary>
    /// Fixed sets of humanoid bones that the pose tools work on.
    /// </summary>
    public static class BoneGroups
    {
        private static ReadOnlyCollection<B> Set(params B[] bones) => new ReadOnlyCollection<B>(bones);

        private static ReadOnlyCollection<B> Range(B first, B last) => Set(Enumerable.Range((int)first, last - first + 1).Select(i => (B)i).ToArray());

        /// <summary>
        /// Every humanoid bone, in HumanBodyBones order.
        /// </summary>
        public static readonly ReadOnlyCollection<B> AllBones = Range(B.Hips, B.UpperChest);

        public static readonly ReadOnlyCollection<B> LeftFingerBones = Range(B.LeftThumbProximal, B.LeftLittleDistal);

        public static readonly ReadOnlyCollection<B> RightFingerBones = Range(B.RightThumbProximal, B.RightLittleDistal);

        public static readonly ReadOnlyCollection<B> FingerBones = Set(LeftFingerBones.Concat(RightFingerBones).ToArray());

        public static readonly ReadOnlyCollection<B> FingerDistalBones = Set(FingerBones.Where(b => b.ToString().EndsWith("Distal")).ToArray());

        /// <summary>
        /// All bones but the fingers.
        /// </summary>
        public static readonly ReadOnlyCollection<B> StandardBones = Set(AllBones.Except(FingerBones).ToArray());

        /// <summary>
        /// The body without fingers, eyes and jaw.
        /// </summary>
        public static readonly ReadOnlyCollection<B> CoreBodyBones = Set(StandardBones.Except(new[] { B.LeftEye, B.RightEye, B.Jaw }).ToArray());

        public static readonly ReadOnlyCollection<B> UpperBodyNoHips = Set(
            B.Spine, B.Chest, B.UpperChest, B.Neck, B.Head,
            B.LeftShoulder, B.LeftUpperArm, B.LeftLowerArm, B.LeftHand,
            B.RightShoulder, B.RightUpperArm, B.RightLowerArm, B.RightHand);

        public static readonly ReadOnlyCollection<B> HandBones = Set(B.LeftHand, B.RightHand);

        public static readonly ReadOnlyCollection<B> ShinsAndForearms = Set(B.LeftLowerArm, B.RightLowerArm, B.LeftLowerLeg, B.RightLowerLeg);

        /// <summary>
        /// The bones the pose editor puts a handle on: body, head, the limbs' middle and end bones.
        /// </summary>
        public static readonly ReadOnlyCollection<B> ExtremityBones = Set(
            B.Spine, B.Head,
            B.LeftLowerArm, B.LeftHand, B.RightLowerArm, B.RightHand,
            B.LeftLowerLeg, B.LeftFoot, B.RightLowerLeg, B.RightFoot);

        public static readonly ReadOnlyCollection<B> ExtremityEndBones = Set(B.Hips, B.Head, B.LeftHand, B.RightHand, B.LeftFoot, B.RightFoot);

        /// <summary>
        /// Left then right, index for index with ToeBones.
        /// </summary>
        public static readonly ReadOnlyCollection<B> FootSet = Set(B.LeftFoot, B.RightFoot);

        public static readonly ReadOnlyCollection<B> ToeBones = Set(B.LeftToes, B.RightToes);
    }
}

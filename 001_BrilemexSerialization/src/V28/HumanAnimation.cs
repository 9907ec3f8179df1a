/*
 * Holds a body take as per-muscle curves plus body, foot and hand poses. Upgrade builds it from
 * V27 by rebuilding each of the five PoseAnimation wrappers, while the Id is kept.
 */
#nullable enable
using UnityEngine;
using JetBrains.Annotations;
using SerializedHumanAnimation = Brilemex.Serialization.V27.HumanAnimation;

namespace Brilemex.Serialization.V28
{
    public sealed class HumanAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Upgrade reuses the V27 array, so its length and curve order carry over unchanged and
        /// both records point at the same AnimationCurve objects.
        /// </summary>
        [NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [NotNull]
        public PoseAnimation Body { get; set; }

        [NotNull]
        public PoseAnimation LeftFoot { get; set; }

        [NotNull]
        public PoseAnimation RightFoot { get; set; }

        [NotNull]
        public PoseAnimation LeftHand { get; set; }

        [NotNull]
        public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] SerializedHumanAnimation old) =>
            new HumanAnimation
                {
                    Id = old.Id,
                    Muscles = old.Muscles,
                    Body = PoseAnimation.Upgrade(old.Body),
                    LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
                    RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                    LeftHand = PoseAnimation.Upgrade(old.LeftHand),
                    RightHand = PoseAnimation.Upgrade(old.RightHand),
                };
    }
}

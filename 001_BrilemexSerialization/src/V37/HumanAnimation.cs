/*
 * Holds a humanoid animation as an array of muscle curves plus pose animations for the body, both
 * feet and both hands. The V36 upgrade keeps the muscle curve array as is. It converts each of the
 * five poses through PoseAnimation.Upgrade, which in turn splits into position and rotation
 * upgrades.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649
    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class HumanAnimation
    {
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V36.HumanAnimation old) =>
            new HumanAnimation()
            {
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body),
                LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
                RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                LeftHand = PoseAnimation.Upgrade(old.LeftHand),
                RightHand = PoseAnimation.Upgrade(old.RightHand),
            };
    }
}

/*
 * Holds a humanoid animation as muscle curves plus five pose tracks for the body, feet and hands,
 * and builds one from the V46 form by converting each pose track.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization
{
    public sealed class HumanAnimation
    {
        [NotNull]
        public PoseAnimation Body { get; set; }

        [NotNull]
        public PoseAnimation LeftFoot { get; set; }

        [NotNull]
        public PoseAnimation LeftHand { get; set; }

        [NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [NotNull]
        public PoseAnimation RightFoot { get; set; }

        [NotNull]
        public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V46.HumanAnimation old)
        {
            // Muscles takes the same array object as the old instance, so changes to its elements
            // show through both; only the five pose tracks are converted, each through
            // PoseAnimation.Upgrade.
            return new HumanAnimation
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
}

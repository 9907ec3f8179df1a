/*
 * Version-20 humanoid animation with muscle curves and body, foot and hand poses. Upgrade converts
 * each of the five poses through PoseAnimation.Upgrade.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20 {
    public sealed class HumanAnimation {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade assigns the V19 array itself, so the muscle curves are shared and not
        /// duplicated.
        /// </summary>
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V19.HumanAnimation old) {
            return new HumanAnimation {
                Id = old.Id,
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body),
                LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
                RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                LeftHand = PoseAnimation.Upgrade(old.LeftHand),
                RightHand = PoseAnimation.Upgrade(old.RightHand)
            };
        }
    }
}

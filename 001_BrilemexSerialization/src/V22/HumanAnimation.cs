/*
 * Stores a humanoid animation as an id, an array of muscle curves, and body, foot and hand pose
 * animations. Upgrade assigns the muscle array directly and sends each of the five poses through
 * PoseAnimation.Upgrade, which in turn upgrades their position and rotation curves.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Not rebuilt on upgrade, so the array length and curve order stay exactly as in the V21
        /// data.
        /// </summary>
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V21.HumanAnimation old) => new HumanAnimation
        {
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

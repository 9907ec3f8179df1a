/*
 * Holds a humanoid animation as an array of muscle curves plus body, foot and hand pose tracks,
 * and upgrades it from V30. Each of the five pose tracks is rebuilt through PoseAnimation.Upgrade.
 * The muscle curve array is assigned directly, and the Id is kept for
 * AnimationBundle.HumanAnimationId.
 */
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }
        
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V30.HumanAnimation old)
        {
            return new HumanAnimation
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
}

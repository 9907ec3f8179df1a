/*
 * Holds a humanoid animation by id as an array of muscle curves plus five poses: body, left and
 * right foot, and left and right hand.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        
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
        public static HumanAnimation Upgrade([NotNull] V4.HumanAnimation old)
        {
            // Each of the five poses goes through PoseAnimation.Upgrade, which builds new position
            // and rotation holders. The muscle array is assigned as old.Muscles returns it, so no
            // new array is created here.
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

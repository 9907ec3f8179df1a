/*
 * Holds a body's muscle curves and pose curves for the body root, both feet and both hands, and
 * builds one from V5 data. Upgrade copies the id and the muscle array directly, while each of the
 * five poses goes through PoseAnimation.Upgrade, which in turn upgrades that pose's position and
 * rotation parts.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V6
{
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        
        /// <summary>
        /// Upgrade keeps the V5 array as it is, so no element is upgraded or re-indexed.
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
        public static HumanAnimation Upgrade([NotNull] V5.HumanAnimation old)
        {
            return new HumanAnimation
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
}

/*
 * Holds a human animation as muscle curves plus separate pose animations for body, both feet and
 * both hands, and converts a V7 record into it.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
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

        /// <summary>
        /// Only the five PoseAnimation fields need their own conversion, each through
        /// PoseAnimation.Upgrade; Id and the Muscles array are assigned unchanged, so curve count
        /// and order stay as in V7.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.HumanAnimation old) =>
            new HumanAnimation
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

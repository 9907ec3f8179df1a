/*
 * Holds an id and one pose animation. Upgrade copies the id and converts the pose through
 * PoseAnimation.Upgrade, which builds new position and rotation holders.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class TransformAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public PoseAnimation PoseAnimation { get; set; }
        
        [NotNull]
        public static TransformAnimation Upgrade([NotNull] V4.TransformAnimation old)
        {
            return new TransformAnimation()
            {
                Id = old.Id,
                PoseAnimation = Serialization.V5.PoseAnimation.Upgrade(old.PoseAnimation)
            };
        }
    }
}

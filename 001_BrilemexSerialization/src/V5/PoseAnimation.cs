/*
 * Groups a position animation and a rotation animation into one pose; Upgrade builds a new pose
 * and converts each half through its own Upgrade method.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V5
{
    public sealed class PoseAnimation
    {
        [NotNull]
        public PositionAnimation Position { get; set; }
        
        [NotNull]
        public RotationAnimation Rotation { get; set; }
        
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V4.PoseAnimation old)
        {
            return new PoseAnimation()
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }
}

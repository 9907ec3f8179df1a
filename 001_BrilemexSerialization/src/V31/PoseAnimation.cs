/*
 * Pairs a position track with a rotation track and upgrades each through its own Upgrade method.
 * HumanAnimation and FacialAnimation use it for each body part, the head and the camera.
 */
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }
        
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V30.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }
}

/*
 * Pairs a position animation with a rotation animation and upgrades a V35 pose by upgrading each
 * half separately; both halves must be non-null in old.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V35.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }
}

/*
 * Groups a position animation and a rotation animation. Upgrade builds each part through its own
 * V4 upgrader, which gives new wrapper objects around the old curves.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V4
{
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V3.PoseAnimation old) =>
            new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation),
            };
    }
}

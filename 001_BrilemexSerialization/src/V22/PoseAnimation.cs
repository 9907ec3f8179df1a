/*
 * Pairs a position animation with a rotation animation and upgrades from V21 by sending each half
 * through its own Upgrade; facial and human animations build their poses with it.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V21.PoseAnimation old) => new PoseAnimation
        {
            Position = PositionAnimation.Upgrade(old.Position),
            Rotation = RotationAnimation.Upgrade(old.Rotation)
        };
    }
}

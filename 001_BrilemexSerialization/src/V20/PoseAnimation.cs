/*
 * Version-20 pose made of a position and a rotation animation. Upgrade converts each one through
 * its own V20 Upgrade method.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class PoseAnimation {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V19.PoseAnimation old) {
            return new PoseAnimation {
                Position = PositionAnimation.Upgrade(old.Position), Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }
}

using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Collection of <see cref="PositionAnimation"/> and <see cref="RotationAnimation"/>.
    /// </summary>
    /// <seealso cref="V33.PoseAnimation"/>
    public sealed class PoseAnimation {
        /// <summary>
        /// <see cref="PositionAnimation"/>
        /// </summary>
        [NotNull]
        public PositionAnimation Position { get; set; }
        /// <summary>
        /// <see cref="RotationAnimation"/>
        /// </summary>
        [NotNull]
        public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Upgrades a V33 pose animation to V34
        /// </summary>
        /// <param name="old">V33 pose animation</param>
        /// <returns>V34 pose animation</returns>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V33.PoseAnimation old) {
            // Both parts are required, so each is upgraded unconditionally. A null Position or
            // Rotation in the old pose fails inside the nested upgrader, not here.
            return new PoseAnimation {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }
}

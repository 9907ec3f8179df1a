using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// A pose <see cref="Frame"/> in a salient animation that updates the direction of the resulting pose
    /// </summary>
    /// <seealso cref="V33.SalientPose"/>
    public sealed class SalientPose {
        /// <summary>
        /// Whether this is a key frame or a halt frame
        /// </summary>
        public KeyType Type { get; set; }
        /// <summary>
        /// The frame position the pose is supposed to occur at
        /// </summary>
        public int Frame { get; set; }

        /// <summary>
        /// Upgrades a V33 salient pose to V34
        /// </summary>
        /// <param name="old">V33 salient pose</param>
        /// <returns>V34 salient pose</returns>
        public static SalientPose Upgrade([NotNull] V33.SalientPose old) {
            // Type is cast by numeric value, so the KeyType members must keep their V33 values.
            // Frame stays an integer frame index.
            return new SalientPose {
                Type = (KeyType) old.Type,
                Frame = old.Frame
            };
        }
    }
}

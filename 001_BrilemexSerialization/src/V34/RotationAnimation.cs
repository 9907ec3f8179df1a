using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Serializable animation consisting of four <see cref="AnimationCurve"/>.
    /// </summary>
    /// <remarks>
    /// Identically to <see cref="UnityEngine.Quaternion"/>, the values of these animation curves represent a rotation.
    /// </remarks>
    /// <seealso cref="V33.RotationAnimation"/>
    public sealed class RotationAnimation {
        /// <summary>
        /// x-coordinate of the rotation quaternion
        /// </summary>
        [NotNull]
        public AnimationCurve X { get; set; }
        /// <summary>
        /// y-coordinate of the rotation quaternion
        /// </summary>
        [NotNull]
        public AnimationCurve Y { get; set; }
        /// <summary>
        /// z-coordinate of the rotation quaternion
        /// </summary>
        [NotNull]
        public AnimationCurve Z { get; set; }
        /// <summary>
        /// w-coordinate of the rotation quaternion
        /// </summary>
        [NotNull]
        public AnimationCurve W { get; set; }

        /// <summary>
        /// Upgrades a V33 rotation animation to V34
        /// </summary>
        /// <param name="old">V33 rotation animation</param>
        /// <returns>V34 rotation animation</returns>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V33.RotationAnimation old) {
            // All four curves are shared by reference with the V33 object. No renormalisation is
            // done, so the quaternion components are kept exactly as they were sampled. The X, Y,
            // Z, W order must match the order used when evaluating the rotation.
            return new RotationAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
        }
    }
}

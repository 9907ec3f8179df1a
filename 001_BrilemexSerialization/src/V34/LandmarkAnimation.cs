using JetBrains.Annotations;
using UnityEngine;
using V33 = Brilemex.Serialization.V33;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Animation containing evaluations of <see cref="AnimationCurve"/> for <see cref="Landmark"/> properties.
    /// </summary>
    /// <seealso cref="V33.LandmarkAnimation"/>
    public sealed class LandmarkAnimation {
        /// <summary>
        /// x-coordinate of a landmark
        /// </summary>
        [NotNull]
        public AnimationCurve X { get; set; }
        /// <summary>
        /// y-coordinate of a landmark
        /// </summary>
        [NotNull]
        public AnimationCurve Y { get; set; }
        /// <summary>
        /// z-coordinate of a landmark
        /// </summary>
        [NotNull]
        public AnimationCurve Z { get; set; }
        /// <summary>
        /// visibility of a landmark
        /// </summary>
        [NotNull]
        public AnimationCurve Visibility { get; set; }

        /// <summary>
        /// Upgrades a V33 landmark animation to V34
        /// </summary>
        /// <param name="old">V33 landmark animation</param>
        /// <returns>V34 landmark animation</returns>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V33.LandmarkAnimation old) {
            // The AnimationCurve instances are assigned by reference, not cloned. After the
            // upgrade the V33 and V34 landmark animations share the same curve objects, so editing
            // a key on one also changes the other.
            return new LandmarkAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
        }
    }
}

using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Serializable position consisting of three <see cref="AnimationCurve"/>.
    /// </summary>
    /// <seealso cref="V33.PositionAnimation"/>
    public sealed class PositionAnimation {
        /// <summary>
        /// X-component of the position
        /// </summary>
        [NotNull]
        public AnimationCurve X { get; set; }
        /// <summary>
        /// Y-component of the position
        /// </summary>
        [NotNull]
        public AnimationCurve Y { get; set; }
        /// <summary>
        /// Z-component of the position
        /// </summary>
        [NotNull]
        public AnimationCurve Z { get; set; }
        /// <summary>
        /// In which unit is the position defined?
        /// </summary>
        /// <seealso cref="PositionUnit"/>
        public PositionUnit Unit { get; set; }
        /// <summary>
        /// In which coordinate system is the position defined?
        /// </summary>
        /// <seealso cref="CoordinateSystem"/>
        public CoordinateSystem System { get; set; }

        /// <summary>
        /// Upgrades a V33 position animation to V34
        /// </summary>
        /// <param name="old">V33 position animation</param>
        /// <returns>V34 position animation</returns>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V33.PositionAnimation old) {
            // The curves are shared by reference with the V33 object. Unit and System are cast by
            // numeric value, so PositionUnit and CoordinateSystem must keep the V33 numbering.
            // Otherwise positions would be read in the wrong unit or axis convention, with no
            // error raised.
            return new PositionAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Unit = (PositionUnit) old.Unit,
                System = (CoordinateSystem) old.System
            };
        }
    }
}

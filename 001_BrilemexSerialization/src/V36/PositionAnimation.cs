/*
 * Stores three curves with a unit and a coordinate system, and copies them from V35. The curve
 * objects are shared with old rather than copied, and the two enums are cast by their underlying
 * integer values.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V36
{
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        public PositionUnit Unit { get; set; }
        public CoordinateSystem System { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V35.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X, Y = old.Y, Z = old.Z, Unit = (PositionUnit) old.Unit, System = (CoordinateSystem) old.System
            };
        }
    }
}

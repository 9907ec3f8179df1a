/*
 * Holds X, Y and Z position curves together with their unit and coordinate system, and upgrades
 * from V30 by assigning the curves directly.
 */
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        /// <summary>
        /// Upgrade casts Unit and System from V30 by numeric value, so both enums need the same
        /// numbering; an unknown value is kept without error.
        /// </summary>
        public PositionUnit Unit { get; set; }
        public CoordinateSystem System { get; set; }
        
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V30.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Unit = (PositionUnit)old.Unit,
                System = (CoordinateSystem)old.System
            };
        }
    }
}

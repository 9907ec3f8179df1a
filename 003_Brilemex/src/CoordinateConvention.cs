/*
 * Bundles an axis layout, a position unit and a rotation unit into one value, with two preset
 * factory methods that build common combinations.
 */
namespace Brilemex
{
    using global::Brilemex.Serialization;

    /// <summary>
    /// As a struct, assigning it copies all three settings, and default(CoordinateConvention) holds
    /// the zero value of each enum, which need not match what Default() returns.
    /// </summary>
    public struct CoordinateConvention
    {
        public CoordinateSystem CoordinateSystem { get; set; }

        public PositionUnit PositionUnit { get; set; }

        public RotationUnit RotationUnit { get; set; }

        public CoordinateConvention(CoordinateSystem coordinateSystem, PositionUnit positionUnit, RotationUnit rotationUnit)
        {
            this.CoordinateSystem = coordinateSystem;
            this.PositionUnit = positionUnit;
            this.RotationUnit = rotationUnit;
        }

        /// <summary>
        /// No third axis is given here; CoordinateSystemExtensions derives its index and sign from
        /// the flags that are set.
        /// </summary>
        public static CoordinateConvention Default()
            => new CoordinateConvention(
                CoordinateSystem.RIGHT_X | CoordinateSystem.UP_Y,
                PositionUnit.Meter,
                RotationUnit.Degrees);

        /// <summary>
        /// Same axis order as Default but with the first axis negated, and positions in
        /// centimeters.
        /// </summary>
        public static CoordinateConvention Alternate()
            => new CoordinateConvention(
                CoordinateSystem.RIGHT_X | CoordinateSystem.RIGHT_NEG | CoordinateSystem.UP_Y,
                PositionUnit.Centimeter,
                RotationUnit.Degrees);
    }
}

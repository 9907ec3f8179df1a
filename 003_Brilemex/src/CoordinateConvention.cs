namespace Brilemex
{
    using global::Brilemex.Serialization;

    /// <summary>
    /// Groups the axis layout, position unit and rotation unit that describe how incoming pose data
    /// is expressed.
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
        /// First axis X, second axis Y, both positive, in meters and degrees.
        /// </summary>
        public static CoordinateConvention Default()
            => new CoordinateConvention(
                CoordinateSystem.FirstAxisX | CoordinateSystem.SecondAxisY,
                PositionUnit.Meter,
                RotationUnit.Degree);

        /// <summary>
        /// Same axis order as Default but with the first axis negated, and positions in
        /// millimeters.
        /// </summary>
        public static CoordinateConvention Alternate()
            => new CoordinateConvention(
                CoordinateSystem.FirstAxisX | CoordinateSystem.FirstAxisNegative | CoordinateSystem.SecondAxisY,
                PositionUnit.Millimeter,
                RotationUnit.Degree);
    }
}

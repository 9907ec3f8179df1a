/*
 * Reads a CoordinateSystem flag set to recover, for each of three axes, which component index (0,
 * 1 or 2) it maps to and whether it is negated. The first and second indices come from the RIGHT_*
 * and UP_* flags. The third index is whatever remains after those two, and its sign comes from
 * FORWARD_NEG alone.
 */
namespace Brilemex
{
    using global::Brilemex.Serialization;

    public static class CoordinateSystemExtensions
    {
        /// <summary>
        /// RIGHT_Z is tested before RIGHT_Y, so if both are set the result is 2; with neither set
        /// the axis is 0.
        /// </summary>
        public static int GetFirstAxisIndex(this CoordinateSystem coordinateSystem)
        {
            return coordinateSystem.HasFlag(CoordinateSystem.RIGHT_Z) ? 2 : coordinateSystem.HasFlag(CoordinateSystem.RIGHT_Y) ? 1 : 0;
        }

        public static int GetSecondAxisIndex(this CoordinateSystem coordinateSystem)
        {
            return coordinateSystem.HasFlag(CoordinateSystem.UP_Z) ? 2 : coordinateSystem.HasFlag(CoordinateSystem.UP_Y) ? 1 : 0;
        }

        public static int GetThirdAxisIndex(this CoordinateSystem coordinateSystem)
        {
            // Indices 0, 1 and 2 sum to 3, so this yields the remaining axis only when the first
            // two differ; RIGHT_X with UP_Y gives 3 - 0 - 1 = 2.
            return 3 - coordinateSystem.GetFirstAxisIndex() - coordinateSystem.GetSecondAxisIndex();
        }

        /// <summary>
        /// Returns -1 or +1 so callers can multiply a component by it directly.
        /// </summary>
        public static int GetFirstAxisSign(this CoordinateSystem coordinateSystem)
        {
            return coordinateSystem.HasFlag(CoordinateSystem.RIGHT_NEG) ? -1 : 1;
        }

        public static int GetSecondAxisSign(this CoordinateSystem coordinateSystem)
        {
            return coordinateSystem.HasFlag(CoordinateSystem.UP_NEG) ? -1 : 1;
        }

        public static int GetThirdAxisSign(this CoordinateSystem coordinateSystem)
        {
            return coordinateSystem.HasFlag(CoordinateSystem.FORWARD_NEG) ? -1 : 1;
        }
    }
}

/*
 * Scalar helpers that clamp to 0..1 and map values between ranges, with the interpolation factor
 * clamped.
 */
namespace Brilemex
{
    public static class DoubleExtensions
    {
        public static double Clamp01(this double value) => value switch
        {
            < 0 => 0,
            > 1 => 1,
            _ => value
        };

        /// <summary>
        /// A zero-width range returns 0 instead of dividing by zero.
        /// </summary>
        public static double InverseLerp(this double value, double from, double to)
            => from == to
            ? 0
            : ((value - from) / (to - from)).Clamp01();

        public static double Lerp(this double t, double from, double to)
            => from + (to - from) * t.Clamp01();

        /// <summary>
        /// For example, 5 from 0..10 into 100..200 gives t = 0.5 and a result of 150, while 15
        /// clamps to 200.
        /// </summary>
        public static double Remap(this double value, double inMin,
            double inMax,
            double outMin, double outMax)
            => value.InverseLerp(inMin, inMax).Lerp(
                outMin, outMax);
    }
}

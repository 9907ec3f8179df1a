/*
 * A frame rate held as an integer fraction, with helpers that convert between frame indices and
 * seconds. From turns a double into a numerator and denominator using repeated reciprocals, and
 * Upgrade copies a V32 rational unchanged. Every nullable overload returns null for null input and
 * otherwise calls the non-null overload.
 */
using System;

namespace Brilemex.Serialization.V33
{
    public struct Rational
    {
        public int Numerator { get; set; }
        public int Denominator { get; set; }

        /// <summary>
        /// A zero Denominator gives infinity or NaN here rather than an exception, and that result
        /// then flows into every conversion below.
        /// </summary>
        public double ToDouble() =>
            Numerator / (double) Denominator;

        public float? ToSeconds(int? frame) =>
            frame == null
                ? (float?) null
                : ToSeconds((int) frame);

        /// <summary>
        /// Divides the frame count by the rate: at 30/1, frame 45 gives 1.5 seconds.
        /// </summary>
        public float ToSeconds(int frame) =>
            (float) (frame / ToDouble());

        public int? FloorToFrames(double? time) =>
            time == null
                ? (int?) null
                : FloorToFrames((double) time);

        /// <summary>
        /// Time multiplied by the rate and then floored. The Round variants use Math.Round's
        /// default to-even rule, so 2.5 frames becomes 2. The float overloads widen to double
        /// before doing the same math.
        /// </summary>
        public int FloorToFrames(double time) =>
            (int) Math.Floor(time * ToDouble());
        
        public int? RoundToFrames(double? time) =>
            time == null
                ? (int?) null
                : RoundToFrames((double) time);

        public int RoundToFrames(double time) =>
            (int) Math.Round(time * ToDouble());

        public int? CeilToFrames(double? time) =>
            time == null
                ? (int?) null
                : CeilToFrames((double) time);

        public int CeilToFrames(double time) =>
            (int) Math.Ceiling(time * ToDouble());

        public int? FloorToFrames(float? time) =>
            time == null
                ? (int?) null
                : FloorToFrames((float) time);

        public int FloorToFrames(float time) =>
            (int) Math.Floor(time * ToDouble());

        public int? RoundToFrames(float? time) =>
            time == null
                ? (int?) null
                : RoundToFrames((float) time);

        public int RoundToFrames(float time) =>
            (int) Math.Round(time * ToDouble());

        public int? CeilToFrames(float? time) =>
            time == null
                ? (int?) null
                : CeilToFrames((float) time);

        public int CeilToFrames(float time) =>
            (int) Math.Ceiling(time * ToDouble());
        
        /// <summary>
        /// Infinities map to ±1/0 and NaN maps to 0/0. For example, 29.97 gives 2997/100: the
        /// multiplier grows 1.0309, then 33.33, then 100, until the leftover fraction is within
        /// 1e-6 of a whole number.
        /// </summary>
        public static Rational From(double value)
        {
            if (double.IsPositiveInfinity(value))
                return new Rational { Numerator = 1, Denominator = 0 };

            if (double.IsNegativeInfinity(value))
                return new Rational { Numerator = -1, Denominator = 0 };

            if (double.IsNaN(value))
                return new Rational { Numerator = 0, Denominator = 0 };

            // Keeps the original signed value for the numerator, while value is made positive for
            // the fraction search.
            var sign = value;
            if (value < 0)
                value *= -1;

            double multiplier = 1;
            var decimalPart = value - Math.Truncate(value);
            // Stops after 100 iterations even if no near-integer fraction was found.
            // Convert.ToInt32 below then rounds, and throws on overflow.
            for (var i = 0; !IsInteger(decimalPart) && i < 100; i++)
            {
                value = 1.0 / decimalPart;
                multiplier *= value;

                decimalPart = value % 1.0;
            }

            sign *= multiplier;

            return new Rational
            {
                Numerator = Convert.ToInt32(sign),
                Denominator = Convert.ToInt32(multiplier)
            };
        }

        /// <summary>
        /// True when x lies within 1e-6 of a whole number, whether just above or just below it.
        /// </summary>
        private static bool IsInteger(double x)
        {
            var error = Math.Abs(x % 1);
            return 1e-6 > error || error > (1 - 1e-6);
        }

        public static Rational Upgrade(V32.Rational old) =>
            new Rational
            {
                Numerator = old.Numerator,
                Denominator = old.Denominator
            };
    }
}

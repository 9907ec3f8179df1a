/*
 * Holds a rate as an integer numerator and denominator and converts between frame numbers and
 * seconds by dividing or multiplying by that rate as a double. Each nullable overload returns null
 * for null and otherwise calls its non-nullable twin. From turns a double into a fraction by
 * repeated reciprocals, and Upgrade copies a version 30 value field by field.
 */
using System;

namespace Brilemex.Serialization.V31
{
    public struct Rational
    {
        public int Numerator { get; set; }
        public int Denominator { get; set; }

        public double ToDouble()
        {
            // A zero denominator gives infinity or NaN here rather than an exception, because the
            // division is done in double.
            return (double)Numerator / Denominator;
        }

        public float? ToSeconds(int? frame)
        {
            return frame.HasValue
                ? ToSeconds(frame.GetValueOrDefault())
                : default(float?);
        }

        public float ToSeconds(int frame)
        {
            // The frame divided by the rate: frame 45 at 30/1 gives 1.5.
            return (float)(frame / ToDouble());
        }

        public int? FloorToFrames(double? time)
        {
            return time.HasValue
                ? FloorToFrames(time.GetValueOrDefault())
                : default(int?);
        }

        public int FloorToFrames(double time)
        {
            // Time times the rate, rounded down: 0.99 at 30/1 is 29.7, which gives frame 29.
            return (int)Math.Floor(time * ToDouble());
        }

        public int? RoundToFrames(double? time)
        {
            return time.HasValue
                ? RoundToFrames(time.GetValueOrDefault())
                : default(int?);
        }

        public int RoundToFrames(double time)
        {
            // Math.Round sends midpoints to the even integer, so 0.5 at 5/1 is 2.5 and gives frame
            // 2, not 3.
            return (int)Math.Round(time * ToDouble());
        }

        public int? CeilToFrames(double? time)
        {
            return time.HasValue
                ? CeilToFrames(time.GetValueOrDefault())
                : default(int?);
        }

        public int CeilToFrames(double time)
        {
            return (int)Math.Ceiling(time * ToDouble());
        }

        public int? FloorToFrames(float? time)
        {
            return time.HasValue
                ? FloorToFrames(time.GetValueOrDefault())
                : default(int?);
        }

        public int FloorToFrames(float time)
        {
            return (int)Math.Floor(time * ToDouble());
        }

        public int? RoundToFrames(float? time)
        {
            return time.HasValue
                ? RoundToFrames(time.GetValueOrDefault())
                : default(int?);
        }

        public int RoundToFrames(float time)
        {
            return (int)Math.Round(time * ToDouble());
        }

        public int? CeilToFrames(float? time)
        {
            return time.HasValue
                ? CeilToFrames(time.GetValueOrDefault())
                : default(int?);
        }

        public int CeilToFrames(float time)
        {
            return (int)Math.Ceiling(time * ToDouble());
        }

        public static Rational From(double value)
        {
            if (double.IsPositiveInfinity(value))
                return new Rational { Numerator = 1, Denominator = 0 };

            if (double.IsNegativeInfinity(value))
                return new Rational { Numerator = -1, Denominator = 0 };

            if (double.IsNaN(value))
                return new Rational { Numerator = 0, Denominator = 0 };

            // The signed input is kept in nValue so the sign survives; -0.5 ends as -1/2.
            var nValue = value;

            if (value < 0)
                value *= -1;

            var nDenominator = 1d;
            var num = value - Math.Truncate(value);

            var maxIterations = 100;
            var iterations = 0;
            // Each step takes the reciprocal of the fractional part and multiplies it into the
            // denominator, stopping within 0.000001 of a whole number or after 100 steps. For 0.75
            // the denominator goes 1.333 then 4, giving 3/4; a whole number such as 30 skips the
            // loop and gives 30/1.
            while (!IsInteger(num) && iterations < maxIterations)
            {
                value = 1 / num;
                nDenominator *= value;
                num = value % 1;

                iterations++;
            }

            nValue *= nDenominator;

            // Convert.ToInt32 rounds to the nearest integer, which absorbs float error such as a
            // denominator of 4.0000000000000004, and it throws OverflowException outside the int
            // range.
            return new Rational
            {
                Numerator = Convert.ToInt32(nValue),
                Denominator = Convert.ToInt32(nDenominator)
            };
        }

        /// <summary>
        /// True when x lies within 0.000001 of an integer on either side; Abs makes negative
        /// remainders count the same way.
        /// </summary>
        private static bool IsInteger(double x)
        {
            var val = Math.Abs(x % 1);

            var lowerBound = 0.000001;
            var upperBound = 1.0 - lowerBound;

            var isLower = val < lowerBound;
            var isUpper = val > upperBound;

            return isLower || isUpper;
        }

        public static Rational Upgrade(V30.Rational old) =>
            new Rational
            {
                Numerator = old.Numerator,
                Denominator = old.Denominator
            };
    }
}

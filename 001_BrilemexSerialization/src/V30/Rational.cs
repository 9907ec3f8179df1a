using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V30 {
    /// <summary>
    /// Represents a value as a fraction, useful for precise conversions between frame rates and time.
    /// </summary>
    public struct Rational {
        /// <summary>
        /// The numerator component of the rational number.
        /// </summary>
        public int Numerator { get; set; }
        /// <summary>
        /// The denominator component of the rational number.
        /// </summary>
        public int Denominator { get; set; }
        /// <summary>
        /// Converts to a double floating point representation.
        /// </summary>
        public double ToDouble() => (double)Numerator / Denominator;

        /// <summary>
        /// Converts from frame to seconds. Null if the input is null.
        /// </summary>
        /// <param name="frame">The frame to convert to seconds or null.</param>
        public float? ToSeconds(int? frame) => frame == null ? (float?)null : ToSeconds(frame.GetValueOrDefault());
        /// <summary>
        /// Converts from frame to seconds.
        /// </summary>
        /// <param name="frame">The frame to convert to seconds.</param>
        public float ToSeconds(int frame) => (float)(frame / ToDouble());
        
        /// <summary>
        /// Converts a time in seconds to a frame, floored. Null if the input is null.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame or null.</param>
        public int? FloorToFrames(double? time) => time == null ? (int?)null : FloorToFrames(time.GetValueOrDefault());
        /// <summary>
        /// Converts a time in seconds to a frame, floored.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame.</param>
        public int FloorToFrames(double time) => (int)Math.Floor(time * ToDouble());

        /// <summary>
        /// Converts a time in seconds to a frame, rounded. Null if the input is null.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame or null.</param>
        public int? RoundToFrames(double? time) => time == null ? (int?)null : RoundToFrames(time.GetValueOrDefault());
        /// <summary>
        /// Converts a time in seconds to a frame, rounded.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame.</param>
        public int RoundToFrames(double time) => (int)Math.Round(time * ToDouble());

        /// <summary>
        /// Converts a time in seconds to a frame, ceiled. Null if the input is null.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame or null.</param>
        public int? CeilToFrames(double? time) => time == null ? (int?)null : CeilToFrames(time.GetValueOrDefault());
        /// <summary>
        /// Converts a time in seconds to a frame, ceiled.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame.</param>
        public int CeilToFrames(double time) => (int)Math.Ceiling(time * ToDouble());

        /// <summary>
        /// Converts a time in seconds to a frame, floored. Null if the input is null.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame or null.</param>
        public int? FloorToFrames(float? time) => time == null ? (int?)null : FloorToFrames(time.GetValueOrDefault());
        /// <summary>
        /// Converts a time in seconds to a frame, floored.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame.</param>
        public int FloorToFrames(float time) => (int)Math.Floor(time * ToDouble());

        /// <summary>
        /// Converts a time in seconds to a frame, rounded. Null if the input is null.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame or null.</param>
        public int? RoundToFrames(float? time) => time == null ? (int?)null : RoundToFrames(time.GetValueOrDefault());
        /// <summary>
        /// Converts a time in seconds to a frame, rounded.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame.</param>
        public int RoundToFrames(float time) => (int)Math.Round(time * ToDouble());

        /// <summary>
        /// Converts a time in seconds to a frame, ceiled. Null if the input is null.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame or null.</param>
        public int? CeilToFrames(float? time) => time == null ? (int?)null : CeilToFrames(time.GetValueOrDefault());
        /// <summary>
        /// Converts a time in seconds to a frame, ceiled.
        /// </summary>
        /// <param name="time">The time in seconds to convert to the underlying frame.</param>
        public int CeilToFrames(float time) => (int)Math.Ceiling(time * ToDouble());

        /// <summary>
        /// Creates a rational number from the given floating point using a continued fraction expansion.
        /// Infinities and NaN map to a zero denominator.
        /// </summary>
        public static Rational From(double value) {
            if (double.IsPositiveInfinity(value)) return new Rational {
                Numerator = 1,
                Denominator = 0
            };

            if (double.IsNegativeInfinity(value)) return new Rational {
                Numerator = -1,
                Denominator = 0
            };

            if (double.IsNaN(value)) return new Rational {
                Numerator = 0,
                Denominator = 0
            };

            // The signed input is kept here so the result carries the sign in the numerator, while
            // the expansion below runs on the absolute value. The denominator therefore never ends
            // up negative.
            var numerator = value;
            if (value < 0) value *= -1;
            var denominator = 1.0;
            // Each pass replaces the value by the reciprocal of its fractional part and multiplies
            // that reciprocal into the denominator. For example, 1.25 has fraction 0.25, so value
            // becomes 4 and the denominator becomes 4. Then 4 % 1 is 0, the loop stops, and the
            // numerator becomes 1.25 * 4 = 5, giving 5/4. For 0.5 the result is 1/2.
            var fraction = value - Math.Truncate(value);
            // The loop is capped at 100 passes so irrational or badly rounded inputs always
            // terminate. Integers skip the loop entirely and come out as value/1.
            for (var i = 0; !IsInteger(fraction) && i < 100; fraction = value % 1, i++) {
                value = 1 / fraction;
                denominator *= value;
            }

            // The numerator is the signed input times the accumulated denominator. It is an
            // integer only within the IsInteger tolerance, and Convert.ToInt32 rounds the result
            // to the nearest whole number.
            numerator *= denominator;
            // Convert.ToInt32 throws OverflowException when a part exceeds the int range. This can
            // happen for very large inputs, or when the expansion builds up a large denominator.
            return new Rational {
                Numerator = Convert.ToInt32(numerator),
                Denominator = Convert.ToInt32(denominator)
            };
        }
        /// <summary>
        /// This treats values within 0.000001 of a whole number as whole, on either side. Without
        /// the upper bound, a fraction like 0.9999999 caused by floating-point error would keep the
        /// expansion going and inflate the denominator.
        /// </summary>
        static bool IsInteger(double x) {
            // The % operator keeps the sign of x, so Abs is needed to compare negative remainders
            // against the same bounds.
            var absX = Math.Abs(x % 1);
            return absX < 0.000001 || absX > 0.999999;
        }
        /// <summary>
        /// Upgrade using the previous version.
        /// </summary>
        public static Rational Upgrade(V29.Rational old) => new Rational {
            Numerator = old.Numerator,
            Denominator = old.Denominator
        };
    }
}

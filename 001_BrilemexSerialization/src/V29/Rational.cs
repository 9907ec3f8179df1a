/*
 * Stores a rate as an integer fraction and converts between frame numbers and seconds. Floor,
 * round and ceiling variants pass null through unchanged. From approximates a double as a fraction
 * by taking repeated reciprocals, and Upgrade copies a V28 rational field by field.
 */
#nullable enable
using System;
using SerializedRational = Brilemex.Serialization.V28.Rational;

namespace Brilemex.Serialization.V29
{
    public struct Rational
    {
        public int Numerator { get; set; }

        public int Denominator { get; set; }

        /// <summary>
        /// Numerator is cast to double first, so a zero Denominator gives infinity or NaN instead
        /// of throwing.
        /// </summary>
        public double ToDouble() => (double) Numerator / Denominator;

        public float? ToSeconds(int? frame) =>
            frame is int actualFrame
                ? ToSeconds(actualFrame) : (float?) null;

        public float ToSeconds(int frame) =>
            (float) (frame / ToDouble());

        public int? FloorToFrames(double? time) =>
            time is double actualTime ? FloorToFrames(actualTime) : (int?) null;

        public int FloorToFrames(double time) => (int) Math.Floor(time * ToDouble());

        public int? RoundToFrames(double? time) =>
            time is double actualTime ? RoundToFrames(actualTime) : (int?) null;

        /// <summary>
        /// Math.Round sends halves to the even neighbour, so 0.5 seconds at 25/1 is 12.5 frames and
        /// becomes 12, while CeilToFrames gives 13.
        /// </summary>
        public int RoundToFrames(double time) => (int) Math.Round(time * ToDouble());

        public int? CeilToFrames(double? time) =>
            time is double actualTime ? CeilToFrames(actualTime) : (int?) null;

        public int CeilToFrames(double time) => (int) Math.Ceiling(time * ToDouble());

        public int? FloorToFrames(float? time) =>
            time is float actualTime ? FloorToFrames(actualTime) : (int?) null;

        public int FloorToFrames(float time) => (int) Math.Floor(time * ToDouble());

        public int? RoundToFrames(float? time) =>
            time is float actualTime ? RoundToFrames(actualTime) : (int?) null;

        public int RoundToFrames(float time) => (int) Math.Round(time * ToDouble());

        public int? CeilToFrames(float? time) =>
            time is float actualTime ? CeilToFrames(actualTime) : (int?) null;

        public int CeilToFrames(float time) => (int) Math.Ceiling(time * ToDouble());

        /// <summary>
        /// Example: 29.97 leaves a fraction of 0.97. The loop takes 1/0.97, leaving 0.0309, then
        /// 32.33, then 3.0, which counts as whole. By then x1 is about 100, so the result is
        /// 2997/100. A whole input such as 30 skips the loop and gives 30/1.
        /// </summary>
        public static Rational From(double value)
        {
            if (double.IsPositiveInfinity(value)) return new Rational {Numerator = 1, Denominator = 0};

            if (double.IsNegativeInfinity(value)) return new Rational {Numerator = -1, Denominator = 0};

            if (double.IsNaN(value)) return new Rational {Numerator = 0, Denominator = 0};

            var x0 = value;
            // The sign stays in x0, so only the numerator turns negative.
            if (x0 < 0.0) value = -value;
            var x1 = 1.0;
            var frac = value - Math.Truncate(value);
            int i;
            // Stops after 100 steps if the fraction never settles. Convert.ToInt32 then rounds to
            // the nearest integer and throws OverflowException outside the int range.
            for (i = 0; !IsInteger(frac) && i < 100; frac = value % 1, i++)
            {
                value = 1.0 / frac;
                x1 *= value;
            }
            x0 *= x1;
            var numerator = Convert.ToInt32(x0);
            var denominator = Convert.ToInt32(x1);
            return new Rational {Numerator = numerator, Denominator = denominator};
        }

        private static bool IsInteger(double x)
        {
            var absX = Math.Abs(x % 1.0);
            // Allows 1e-6 of floating error on either side, so 2.9999995 counts as whole.
            return absX < 0.000001 || absX > 0.999999;
        }

        public static Rational Upgrade(SerializedRational old) =>
            new Rational
            {
                Numerator = old.Numerator,
                Denominator = old.Denominator,
            };
    }
}

/*
 * Holds a frame rate as an integer fraction and converts between times and frames. A frame count
 * is the time multiplied by Numerator/Denominator, and a time is the frame divided by it. Each
 * nullable overload returns null for null input and otherwise calls its non-nullable twin. From
 * builds a fraction from a double.
 */
using System;

namespace Brilemex.Serialization.V28
{
	public struct Rational
	{
		public int Numerator { get; set; }

		public int Denominator { get; set; }

        /// <summary>
        /// Dividing in double means a zero Denominator gives infinity or NaN instead of throwing.
        /// </summary>
        public double ToDouble()
        {
            return Numerator / (double) Denominator;
        }

        public float? ToSeconds(int? frame)
        {
            if (!frame.HasValue)
            {
                return null;
            }

            return ToSeconds(frame.Value);
        }

        public float ToSeconds(int frame)
        {
            return (float) (frame / ToDouble());
        }

        public int? FloorToFrames(double? time)
        {
            if (!time.HasValue)
            {
                return null;
            }

            return FloorToFrames(time.Value);
        }

        /// <summary>
        /// At 25/1, a time of 0.5 gives 12.5, which floors to 12, rounds to 12 and ceils to 13.
        /// </summary>
        public int FloorToFrames(double time)
        {
            return (int) Math.Floor(time * ToDouble());
        }

        public int? RoundToFrames(double? time)
        {
            if (!time.HasValue)
            {
                return null;
            }

            return RoundToFrames(time.Value);
        }

        /// <summary>
        /// Math.Round sends halves to the even neighbour, so 12.5 gives 12 but 13.5 gives 14.
        /// </summary>
        public int RoundToFrames(double time)
        {
            return (int) Math.Round(time * ToDouble());
        }

        public int? CeilToFrames(double? time)
        {
            if (!time.HasValue)
            {
                return null;
            }

            return CeilToFrames(time.Value);
        }

        public int CeilToFrames(double time)
        {
            return (int) Math.Ceiling(time * ToDouble());
        }

        public int? FloorToFrames(float? time)
        {
            if (!time.HasValue)
            {
                return null;
            }

            return FloorToFrames(time.Value);
        }

        /// <summary>
        /// The float time is widened to double before multiplying, so it matches the double
        /// overload for the same value.
        /// </summary>
        public int FloorToFrames(float time)
        {
            return (int) Math.Floor(time * ToDouble());
        }

        public int? RoundToFrames(float? time)
        {
            if (!time.HasValue)
            {
                return null;
            }

            return RoundToFrames(time.Value);
        }

        public int RoundToFrames(float time)
        {
            return (int) Math.Round(time * ToDouble());
        }

        public int? CeilToFrames(float? time)
        {
            if (!time.HasValue)
            {
                return null;
            }

            return CeilToFrames(time.Value);
        }

        public int CeilToFrames(float time)
        {
            return (int) Math.Ceiling(time * ToDouble());
        }


        /// <summary>
        /// Infinities and NaN get a zero Denominator. Otherwise the loop inverts the fractional
        /// part and multiplies the denominator by the inverse. It stops when the fraction is near
        /// an integer or after 100 steps. For 1.5 the fraction 0.5 inverts to 2, giving denominator
        /// 2 and 1.5 × 2 = 3, so 3/2.
        /// </summary>
        public static Rational From(double value)
        {
            if (double.IsPositiveInfinity(value))
            {
                return new Rational
                {
                    Numerator = 1,
                    Denominator = 0
                };
            }

            if (double.IsNegativeInfinity(value))
            {
                return new Rational
                {
                    Numerator = -1,
                    Denominator = 0
                };
            }

            if (double.IsNaN(value))
            {
                return new Rational
                {
                    Numerator = 0,
                    Denominator = 0
                };
            }

            var real = value;

            // The sign stays in real, so only the numerator ends up negative.
            if (value < 0)
            {
                value *= -1;
            }

            double denominator = 1;

            var fraction = value - Math.Truncate(value);

            for (var i = 0; !IsInteger(fraction) && i < 100; i++)
            {
                value = 1 / fraction;
                denominator *= value;
                fraction = value % 1;
            }

            real *= denominator;

            // Convert.ToInt32 rounds to the nearest integer, so a product just short of a whole
            // value still lands on it; out-of-range values throw OverflowException.
            return new Rational
            {
                Numerator = Convert.ToInt32(real),
                Denominator = Convert.ToInt32(denominator)
            };
        }

        /// <summary>
        /// Treats values within 0.000001 of an integer, on either side, as integral to absorb
        /// floating-point error.
        /// </summary>
        private static bool IsInteger(double x)
        {
            var value = Math.Abs(x % 1);

            return value < 0.000001 || value > 0.999999;
        }
    }
}

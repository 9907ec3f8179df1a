using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Rational number
    /// </summary>
    /// <seealso cref="V33.Rational"/>
    public struct Rational {
        public int Numerator { get; set; }
        public int Denominator { get; set; }

        /// <summary>
        /// Gets the double value of this instance
        /// </summary>
        /// <returns>Floating point number of this instance</returns>
        public double ToDouble() {
            // A zero Denominator does not throw here, because double division yields infinity or
            // NaN; From relies on this for its special cases.
            return (double)Numerator / Denominator;
        }

        /// <summary>
        /// Converts frame to seconds
        /// </summary>
        /// <param name="frame">Frame, may be <c>null</c></param>
        /// <returns>Seconds or <c>null</c> iff <c>frame</c> was <c>null</c></returns>
        [Pure]
        [CanBeNull]
        public float? ToSeconds(int? frame) {
            return frame == null ? null : (float?)ToSeconds(frame.Value);
        }

        /// <summary>
        /// Converts frame to seconds
        /// </summary>
        /// <param name="frame">Frame</param>
        /// <returns>Seconds</returns>
        [Pure]
        public float ToSeconds(int frame) {
            // Divides frames by frames per second, e.g. frame 60 at 30/1 gives 2.0 seconds.
            return (float)(frame / ToDouble());
        }

        [Pure]
        [CanBeNull]
        public int? FloorToFrames(double? time) {
            return time == null ? null : (int?)FloorToFrames(time.Value);
        }

        [Pure]
        public int FloorToFrames(double time) {
            // Example at 30000/1001: 1.5 s gives 44.955 frames, which floors to 44, rounds to 45
            // and ceils to 45.
            return (int)Math.Floor(time * ToDouble());
        }

        [Pure]
        [CanBeNull]
        public int? RoundToFrames(double? time) {
            return time == null ? null : (int?)RoundToFrames(time.Value);
        }

        [Pure]
        public int RoundToFrames(double time) {
            // Math.Round without a mode rounds halves to the even neighbour, so exactly 2.5 frames
            // becomes 2.
            return (int)Math.Round(time * ToDouble());
        }

        [Pure]
        [CanBeNull]
        public int? CeilToFrames(double? time) {
            return time == null ? null : (int?)CeilToFrames(time.Value);
        }

        [Pure]
        public int CeilToFrames(double time) {
            return (int)Math.Ceiling(time * ToDouble());
        }
        
        [Pure]
        [CanBeNull]
        public int? FloorToFrames(float? time) {
            return time == null ? null : (int?)FloorToFrames(time.Value);
        }

        /// <summary>
        /// The float is promoted to double before the multiply, so the result matches the double
        /// overload for the same value.
        /// </summary>
        [Pure]
        public int FloorToFrames(float time) {
            return (int)Math.Floor(time * ToDouble());
        }
        
        [Pure]
        [CanBeNull]
        public int? RoundToFrames(float? time) {
            return time == null ? null : (int?)RoundToFrames(time.Value);
        }

        [Pure]
        public int RoundToFrames(float time) {
            return (int)Math.Round(time * ToDouble());
        }

        [Pure]
        [CanBeNull]
        public int? CeilToFrames(float? time) {
            return time == null ? null : (int?)CeilToFrames(time.Value);
        }

        [Pure]
        public int CeilToFrames(float time) {
            return (int)Math.Ceiling(time * ToDouble());
        }

        // https://stackoverflow.com/a/3678968
        public static Rational From(double value) {
            if (double.IsPositiveInfinity(value)) {
                return new Rational {
                    Numerator = 1,
                    Denominator = 0
                };
            }

            if (double.IsNegativeInfinity(value)) {
                return new Rational {
                    Numerator = -1,
                    Denominator = 0
                };
            }

            if (double.IsNaN(value)) {
                return new Rational {
                    Numerator = 0,
                    Denominator = 0
                };
            }

            // result keeps the signed input, so the sign returns when it is scaled by the
            // denominator; only value is made positive for the loop.
            var result = value;
            if (value < 0) {
                value *= -1;
            }

            var denominator = 1.0;
            var partWithPrecedingZerosStripped = value - Math.Truncate(value);
            var maxIterations = 100;
            // Example for 0.75: fraction 0.75, invert to 1.333, denominator 1.333; fraction 0.333,
            // invert to 3, denominator 4; fraction near 0 ends the loop, and 0.75 * 4 gives 3/4. A
            // whole input such as 5 skips the loop and yields 5/1.
            for (var i = 0; !IsInteger(partWithPrecedingZerosStripped) && i < maxIterations; i++) {
                value = 1d / partWithPrecedingZerosStripped;
                denominator *= value;
                partWithPrecedingZerosStripped = value % 1;
            }

            result *= denominator;

            // Convert.ToInt32 rounds to the nearest integer, so 2.9999999 becomes 3, and throws
            // OverflowException if the value is outside the int range.
            return new Rational {
                Numerator = Convert.ToInt32(result),
                Denominator = Convert.ToInt32(denominator)
            };
        }

        private static bool IsInteger(double x) {
            var absX = Math.Abs(x % 1);
            // Accepts values within 1e-6 of a whole number on either side, so a fraction such as
            // 0.9999999 from floating error counts as an integer.
            return absX < 1e-6 || absX > 0.999999;
        }

        /// <summary>
        /// Upgrades a V33 rational to V34
        /// </summary>
        /// <param name="old">V33 rational</param>
        /// <returns>V34 rational</returns>
        public static Rational Upgrade(V33.Rational old) {
            return new Rational {
                Numerator = old.Numerator,
                Denominator = old.Denominator
            };
        }
    }
}

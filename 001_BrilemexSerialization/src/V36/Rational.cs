/*
 * A fraction such as a frame rate, with conversions between frames and seconds. At 30/1,
 * ToSeconds(60) gives 2. At 5/1, RoundToFrames(0.5f) gives 2, because Math.Round rounds 2.5 to the
 * even neighbour.
 */
using System;

namespace Brilemex.Serialization.V36
{
    public struct Rational
    {
        public int Numerator { get; set; }
        public int Denominator { get; set; }

        public double ToDouble() => (double)Numerator / (double)Denominator;
        public float ToSeconds(int frame) => (float)(frame / ToDouble());
        public int RoundToFrames(float time) => (int)Math.Round(time * ToDouble());
        public int CeilToFrames(float time) => (int)Math.Ceiling(time * ToDouble());

        public static Rational Upgrade(V35.Rational old)
        {
            return new Rational()
            {
                Numerator   = old.Numerator,
                Denominator = old.Denominator
            };
        }
    }
}

/*
 * An immutable, half-open float interval [start, end) with membership and length queries.
 */
using JetBrains.Annotations;
using Brilemex.Serialization;

namespace Brilemex
{
    public readonly struct FloatRange
    {
        private readonly float start;

        private readonly float end;

        public FloatRange(float from, float to)
        {
            start = from;
            end = to;
        }

        public float Start => start;

        public float End => end;

        /// <summary>
        /// Start is inside and End is not, so [1, 3) contains 1 and 2.9 but not 3. When end is at
        /// or before start, nothing is contained.
        /// </summary>
        public bool Contains(float value) => Start <= value && value < End;

        public float Length() => End - Start;

        [NotNull]
        public override string ToString() => $"[{Start}, {End})";
    }
}

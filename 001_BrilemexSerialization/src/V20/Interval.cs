/*
 * A float start and end pair, upgraded from V19 by a direct copy. Nothing checks that Start is
 * less than End.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20
{
    public sealed class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }
        
        [NotNull]
        public static Interval Upgrade([NotNull] V19.Interval old) =>
            new Interval
            {
                Start = old.Start,
                End = old.End
            };
    }
}

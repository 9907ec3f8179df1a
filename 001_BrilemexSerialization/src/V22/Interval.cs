/*
 * Holds a float start and end and upgrades from V21 by copying both; nothing here checks that
 * start comes before end.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V21.Interval old) => new Interval
        {
            Start = old.Start,
            End = old.End
        };
    }
}

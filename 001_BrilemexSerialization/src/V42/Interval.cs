/*
 * Holds an integer From/To pair in V42 and copies both values unchanged from V41, with no check
 * that From does not pass To.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V42
{
    public sealed class Interval
    {
        public int From { get; set; }

        public int To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V41.Interval old)
        {
            return new Interval
            {
                From = old.From,
                To = old.To
            };
        }
    }
}

/*
 * A version 12 start and end pair. Upgrade copies both values, and Take.Upgrade applies it to each
 * mocap interval.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V12
{
    public sealed class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }
        
        
        [NotNull]
        public static Interval Upgrade([NotNull] V11.Interval old) =>
            new()
            {
                Start = old.Start,
                End = old.End
            };
    }
}

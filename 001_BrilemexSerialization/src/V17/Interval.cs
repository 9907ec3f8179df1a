/*
 * A start and end pair of floats, copied unchanged from V16; Start is not checked to come before
 * End.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V17;

public sealed class Interval
{
    public float Start { set; get; }
    public float End { set; get; }

    [NotNull]
    public static Interval Upgrade([NotNull] V16.Interval old) =>
        new()
        {
            Start = old.Start,
            End = old.End
        };
}

/*
 * Holds an integer From and To pair; Upgrade copies both values as they are, with no check that
 * From does not exceed To.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{
public sealed class Interval
{
    public int From { get; set; }
    public int To   { get; set; }

    [NotNull]
    public static Interval Upgrade([NotNull] V45.Interval old) =>
        new Interval
        {
            From = old.From,
            To   = old.To
        };
}
}

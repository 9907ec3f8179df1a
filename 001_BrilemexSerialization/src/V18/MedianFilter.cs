/*
 * Carries an unsigned window size, copied from V17 without a range check.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public sealed class MedianFilter
{
    public uint WindowSize { set; get; }

    [NotNull]
    public static MedianFilter Upgrade([NotNull] V17.MedianFilter old) =>
        new() { WindowSize = old.WindowSize };
}

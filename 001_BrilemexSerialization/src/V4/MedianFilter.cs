/*
 * Holds an unsigned window size. Upgrade copies it unchanged from the V3 filter, with no range
 * check.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V4
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] global::Brilemex.Serialization.V3.MedianFilter old) =>
            new MedianFilter { WindowSize = old.WindowSize };
    }
}

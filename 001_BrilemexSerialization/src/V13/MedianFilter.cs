/*
 * Holds the median filter's window size as an unsigned count. Upgrade copies it unchanged from
 * version 12.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V12.MedianFilter old) =>
            new()
            {
                WindowSize = old.WindowSize
            };
    }
}

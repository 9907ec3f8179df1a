/*
 * Version 31 median filter with an unsigned window size, which Upgrade copies unchanged from
 * version 30.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull] public static MedianFilter Upgrade([NotNull] V30.MedianFilter old) =>
            new MedianFilter
            {
                WindowSize = old.WindowSize
            };
    }
}

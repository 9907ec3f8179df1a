/*
 * A median filter window size as an unsigned int, copied unchanged from V20.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }
        
        [NotNull]
        public static MedianFilter Upgrade([NotNull] V20.MedianFilter old) =>
            new MedianFilter
            {
                WindowSize = old.WindowSize
            };
    }
}

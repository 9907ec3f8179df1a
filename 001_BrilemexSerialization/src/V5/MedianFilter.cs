/*
 * Keeps one unsigned WindowSize setting, which Upgrade copies from the V4 filter as is, so a zero
 * passes through unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }
        
        [NotNull]
        public static MedianFilter Upgrade([NotNull] V4.MedianFilter old)
        {
            return new MedianFilter
            {
                WindowSize = old.WindowSize
            };
        }
    }
}

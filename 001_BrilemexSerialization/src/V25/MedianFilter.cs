/*
 * Stores a median filter's window size and upgrades it from version 24 by copying it unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V25
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }
        
        [NotNull]
        public static MedianFilter Upgrade([NotNull] V24.MedianFilter old) => new MedianFilter { WindowSize = old.WindowSize };
    }
}

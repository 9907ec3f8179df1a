/*
 * Version-20 median filter; Upgrade copies the unsigned window size unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class MedianFilter {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V19.MedianFilter old) {
            return new MedianFilter { WindowSize = old.WindowSize };
        }
    } 
}

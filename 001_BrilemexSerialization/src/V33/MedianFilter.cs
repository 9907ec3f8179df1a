/*
 * V33 median filter. Upgrade copies the unsigned WindowSize from the V32 filter unchanged, with no
 * range check.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V32.MedianFilter old) => 
            new MedianFilter
            {
                WindowSize = old.WindowSize
            };
    }
}

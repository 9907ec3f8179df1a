/*
 * Holds an unsigned median window size and upgrades from V21 by copying it unchanged; zero is not
 * rejected.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V21.MedianFilter old) => new MedianFilter
        {
            WindowSize = old.WindowSize
        };
    }
}

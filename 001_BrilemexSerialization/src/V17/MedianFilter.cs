/*
 * Upgrades a median filter by copying its unsigned WindowSize as is; zero or even sizes are not
 * rejected here.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade(
            [NotNull] V16.MedianFilter old
        ) => new MedianFilter
        {
            WindowSize = old.WindowSize,
        };
    }
}

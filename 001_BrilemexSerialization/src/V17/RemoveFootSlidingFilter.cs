/*
 * Upgrades foot-sliding removal filter settings by copying the Threshold and Offset floats
 * unchanged; neither value is validated or rescaled during the upgrade.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade(
            [NotNull] V16.RemoveFootSlidingFilter old
        ) => new RemoveFootSlidingFilter
        {
            Threshold = old.Threshold,
            Offset = old.Offset,
        };
    }
}

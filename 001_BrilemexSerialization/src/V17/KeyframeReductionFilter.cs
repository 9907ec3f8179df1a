/*
 * Upgrades a keyframe reduction filter setting by copying its single float, ReductionAmount,
 * unchanged; no range is enforced on the value during the upgrade.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade(
            [NotNull] V16.KeyframeReductionFilter old
        ) => new KeyframeReductionFilter
        {
            ReductionAmount = old.ReductionAmount,
        };
    }
}

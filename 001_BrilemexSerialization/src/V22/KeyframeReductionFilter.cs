/*
 * Holds one float reduction amount for a clip's keyframe reduction filter and upgrades from V21 by
 * copying that value unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V21.KeyframeReductionFilter old) => new KeyframeReductionFilter
        {
            ReductionAmount = old.ReductionAmount
        };
    }
}

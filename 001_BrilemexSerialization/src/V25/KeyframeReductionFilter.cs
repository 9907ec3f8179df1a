/*
 * Stores a keyframe reduction amount and upgrades it from version 24 by copying that single value.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V25
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }
        
        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V24.KeyframeReductionFilter old) => new KeyframeReductionFilter { ReductionAmount = old.ReductionAmount };
    }
}

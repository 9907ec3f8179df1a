/*
 * A single float reduction amount, copied from the V20 filter without range checks.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }
        
        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V20.KeyframeReductionFilter old) =>
            new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
    }
}

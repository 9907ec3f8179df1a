/*
 * Carries a single ReductionAmount setting, which Upgrade copies unchanged from the V4 filter; no
 * range check is made.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }
        
        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V4.KeyframeReductionFilter old)
        {
            return new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
        }
    }
}

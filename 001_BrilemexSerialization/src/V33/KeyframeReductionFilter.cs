/*
 * V33 keyframe reduction filter. Upgrade copies the single ReductionAmount value from the V32
 * filter unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V32.KeyframeReductionFilter old) =>
            new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
    }
}

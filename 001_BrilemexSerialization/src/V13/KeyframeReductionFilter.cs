/*
 * A version 13 keyframe reduction filter with one amount setting. Upgrade copies that amount
 * unchanged from version 12.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V12.KeyframeReductionFilter old) =>
            new()
            {
                ReductionAmount = old.ReductionAmount,
            };
    }
}

/*
 * Version 31 keyframe reduction setting with a single amount; Upgrade copies that amount unchanged
 * from the version 30 filter.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull] public static KeyframeReductionFilter Upgrade([NotNull] V30.KeyframeReductionFilter old) =>
            new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
    }
}

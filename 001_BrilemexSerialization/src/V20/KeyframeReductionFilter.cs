/*
 * Version-20 keyframe reduction setting; Upgrade copies the single reduction amount unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class KeyframeReductionFilter {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V19.KeyframeReductionFilter old) {
            return new KeyframeReductionFilter { ReductionAmount = old.ReductionAmount };
        }
    }
}

/*
 * Version-20 lip-sync filter with no settings; Upgrade ignores its argument and returns a new
 * instance.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class LipSyncFilter {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V19.LipSyncFilter old) {
            return new LipSyncFilter();
        }
    }
}

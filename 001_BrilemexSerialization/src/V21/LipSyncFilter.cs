/*
 * A filter with no settings. Upgrade never reads old and returns a new empty instance, so even a
 * null argument does not throw.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V20.LipSyncFilter old) =>
            new LipSyncFilter();
    }
}

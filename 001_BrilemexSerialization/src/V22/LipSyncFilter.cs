/*
 * A filter with no settings; Upgrade ignores the old object and returns a fresh instance.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V21.LipSyncFilter old) => new LipSyncFilter();
    }
}

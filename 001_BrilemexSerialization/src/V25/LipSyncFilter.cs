/*
 * Holds no settings; Upgrade returns a new empty filter whatever the old one held.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V25
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V24.LipSyncFilter old) => new LipSyncFilter();
    }
}

/*
 * Has no settings; Upgrade ignores the old filter and returns a new, empty instance.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V4.LipSyncFilter old)
        {
            return new LipSyncFilter();
        }
    }
}

/*
 * Version 31 lip-sync filter with no data; Upgrade ignores its argument.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class LipSyncFilter
    {
        [NotNull] public static LipSyncFilter Upgrade([NotNull] V30.LipSyncFilter old) => new LipSyncFilter();
    }
}

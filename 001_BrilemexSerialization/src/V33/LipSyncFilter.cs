/*
 * Has no fields, so Upgrade ignores the V32 instance and returns a new, empty filter.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V32.LipSyncFilter old) => 
            new LipSyncFilter();
    }
}

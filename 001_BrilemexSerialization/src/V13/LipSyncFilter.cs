/*
 * Carries no settings. Upgrade returns a new empty filter and never reads old.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V12.LipSyncFilter old) =>
            new()
            {
            };
    }
}

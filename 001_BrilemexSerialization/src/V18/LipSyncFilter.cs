/*
 * Has no settings; upgrading just creates an empty V18 instance.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public sealed class LipSyncFilter
{
    [NotNull]
    public static LipSyncFilter Upgrade([NotNull] V17.LipSyncFilter old) =>
        new();
}

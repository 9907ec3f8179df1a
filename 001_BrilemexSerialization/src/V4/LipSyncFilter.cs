/*
 * Has no data. Upgrade ignores the V3 filter and returns a new empty one, so only the filter count
 * carries over.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class LipSyncFilter
    {
        [NotNull] public static LipSyncFilter Upgrade([NotNull] global::Brilemex.Serialization.V3.LipSyncFilter old) =>
            new LipSyncFilter();
    }
}

/*
 * Upgrades a settings-free lip-sync filter: Upgrade ignores the V16 object and returns an empty
 * instance.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade(
            [NotNull] V16.LipSyncFilter old
        ) => new LipSyncFilter
        {
        };
    }
}

/*
 * Marks a clip as lip-synced; Upgrade returns a fresh instance, ignoring the old object.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
{
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V27.LipSyncFilter old)
        {
            // No fields.
            return new LipSyncFilter();
        }
    }
}

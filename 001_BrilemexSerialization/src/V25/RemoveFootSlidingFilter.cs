/*
 * Stores the threshold and offset for removing foot sliding and upgrades them from version 24 by
 * copying both.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V25
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }

        public float Offset { get; set; }
        
        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V24.RemoveFootSlidingFilter old) => new RemoveFootSlidingFilter { Threshold = old.Threshold, Offset = old.Offset };
    }
}

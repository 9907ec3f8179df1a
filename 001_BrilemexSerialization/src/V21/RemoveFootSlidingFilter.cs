/*
 * Threshold and offset floats for the foot-sliding filter, copied unchanged from V20 with no range
 * checks.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V20.RemoveFootSlidingFilter old) =>
            new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }
}

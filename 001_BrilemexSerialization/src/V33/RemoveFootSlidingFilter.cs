/*
 * V33 foot-sliding removal filter. Upgrade copies Threshold and Offset from the V32 filter
 * unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V32.RemoveFootSlidingFilter old) =>
            new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }
}

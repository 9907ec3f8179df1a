/*
 * Version 31 foot-sliding removal settings with a threshold and an offset; Upgrade copies both
 * floats unchanged from the version 30 filter.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull] public static RemoveFootSlidingFilter Upgrade([NotNull] V30.RemoveFootSlidingFilter old) =>
            new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }
}

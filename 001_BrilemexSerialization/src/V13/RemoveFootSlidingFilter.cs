/*
 * Holds the version 13 threshold and offset for foot-sliding removal. Upgrade copies both numbers
 * unchanged from version 12.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V12.RemoveFootSlidingFilter old) =>
            new()
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }
}

/*
 * Holds a float Threshold and a float Offset, and Upgrade copies both from the V4 filter without
 * changing or checking them.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }
        
        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V4.RemoveFootSlidingFilter old)
        {
            return new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
        }
    }
}

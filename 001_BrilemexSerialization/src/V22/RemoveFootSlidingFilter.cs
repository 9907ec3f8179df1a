/*
 * Holds a threshold and an offset for the foot-sliding filter and upgrades from V21 by copying
 * both floats; Clip.Upgrade applies it to each item of its list.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V21.RemoveFootSlidingFilter old) =>
            new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }
}

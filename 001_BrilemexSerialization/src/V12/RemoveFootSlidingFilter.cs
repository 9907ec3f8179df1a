/*
 * Converts the version 11 foot sliding filter settings to version 12 by copying Threshold and
 * Offset unchanged, with no range check.
 */
using JetBrains.Annotations;


namespace Brilemex.Serialization.V12 {
    public sealed class RemoveFootSlidingFilter {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V11.RemoveFootSlidingFilter old) => new RemoveFootSlidingFilter {
            Threshold = old.Threshold,
            Offset = old.Offset,
        };
    }
}

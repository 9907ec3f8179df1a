using JetBrains.Annotations;

namespace Brilemex.Serialization {
    /// <summary>
    /// The rate is held as a decimal so that exact values round-trip.
    /// </summary>
    public sealed class FrameRate {
        public decimal Rate {get;set;}

        /// <summary>
        /// Convert a V46 FrameRate into its V9 form.
        /// </summary>
        [NotNull]
        public static FrameRate Upgrade(global::Brilemex.Serialization.V46.FrameRate old) {
            // old is dereferenced without a check, so a null FrameRate throws.
            return new FrameRate {
                Rate = old.Rate
            };
        }
    }
}

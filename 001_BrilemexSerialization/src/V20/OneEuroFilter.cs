/*
 * Version-20 one-euro filter settings for one body part: frequency, minimum cutoff, beta and
 * derivative cutoff. Upgrade copies these values.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class OneEuroFilter {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }
        
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V19.OneEuroFilter old) {
            return new OneEuroFilter {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
        }
    }
}

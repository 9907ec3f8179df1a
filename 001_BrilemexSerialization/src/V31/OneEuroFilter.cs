/*
 * Version 31 One Euro filter settings for one body part: frequency, minimum cutoff, beta and
 * derivative cutoff. Upgrade copies the numbers and casts the body part by its numeric value, so
 * the BodyPart enums of both versions must keep matching values.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        [NotNull] public static OneEuroFilter Upgrade([NotNull] V30.OneEuroFilter old) =>
            new OneEuroFilter
            {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
    }
}

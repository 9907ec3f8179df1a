/*
 * Settings for a one-euro filter on one body part: frequency, minimum cutoff, beta and derivative
 * cutoff. They are copied from V20, with the body part converted by an explicit cast.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class OneEuroFilter
    {
        /// <summary>
        /// Upgrade fills this by an explicit cast of old.BodyPart to the V21 BodyPart type. The
        /// float settings are copied with no range checks.
        /// </summary>
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V20.OneEuroFilter old) =>
            new OneEuroFilter
            {
                BodyPart = (BodyPart) old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
    }
}

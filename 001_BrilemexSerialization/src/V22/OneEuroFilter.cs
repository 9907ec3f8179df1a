/*
 * Holds one-euro filter settings for a single body part: frequency, minimum cutoff, beta and
 * derivative cutoff, all copied unchanged from V21.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// BodyPart is cast from the V21 enum by numeric value, not by name, so an old value of 3
        /// becomes whichever V22 member equals 3.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V21.OneEuroFilter old) => new OneEuroFilter
        {
            BodyPart = (BodyPart) old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative
        };
    }
}

/*
 * Stores One Euro filter settings for one body part and upgrades them from version 24, copying the
 * four numbers unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V25
{
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }

        public float Frequency { get; set; }

        public float MinimumCutoffFrequency { get; set; }

        public float Beta { get; set; }

        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// BodyPart is converted by its numeric value, so the V24 and V25 enums must keep the same
        /// numbering.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V24.OneEuroFilter old) => new OneEuroFilter {
            BodyPart = (BodyPart) old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative
        };
    }
}

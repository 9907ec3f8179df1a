/*
 * Holds the version 13 one-euro filter settings for one body part: a frequency, a minimum cutoff,
 * a beta and a derivative cutoff. Upgrade copies every number unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// BodyPart is carried across by casting the version 12 enum's underlying value, so both
        /// enums must number their body parts the same way.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V12.OneEuroFilter old) =>
            new()
            {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
    }
}

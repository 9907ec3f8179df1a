/*
 * Holds One Euro smoothing settings for one body part: frequency, minimum cutoff, beta and
 * derivative cutoff. Upgrade copies the floats.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
{
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }

        public float Frequency { get; set; }

        public float MinimumCutoffFrequency { get; set; }

        public float Beta { get; set; }

        public float CutoffForDerivative { get; set; }

        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V27.OneEuroFilter old)
        {
            // The cast keeps the numeric enum value, so V28 BodyPart must number its members as
            // V27 did.
            return new OneEuroFilter
            {
                BodyPart = (BodyPart) old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
        }
    }
}

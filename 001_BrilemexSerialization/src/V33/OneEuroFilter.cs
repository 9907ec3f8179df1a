/*
 * V33 One Euro smoothing filter settings. Upgrade copies the four float parameters unchanged and
 * converts the body part enum from V32 to V33.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// The BodyPart cast works on the enum's numeric value, so a V32 value with no matching V33
        /// name is still stored without error.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V32.OneEuroFilter old) =>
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

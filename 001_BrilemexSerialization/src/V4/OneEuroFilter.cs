/*
 * Holds the body part a filter applies to and four float settings. Upgrade converts BodyPart by a
 * cast that keeps the underlying number and accepts values no member names. The four floats are
 * copied unchanged.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] global::Brilemex.Serialization.V3.OneEuroFilter old) =>
            new OneEuroFilter
            {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative,
            };
    }
}

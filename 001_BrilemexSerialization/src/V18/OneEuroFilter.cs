/*
 * One Euro smoothing settings for one body part: frequency, minimum cutoff, beta and derivative
 * cutoff. All of them are copied from V17.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public sealed class OneEuroFilter
{
    /// <summary>
    /// Upgrade casts the V17 body part by value, so matching members must keep the same numbers in
    /// both enums.
    /// </summary>
    public BodyPart BodyPart { set; get; }
    public float Frequency { set; get; }
    public float MinimumCutoffFrequency { set; get; }
    public float Beta { set; get; }
    public float CutoffForDerivative { set; get; }

    [NotNull]
    public static OneEuroFilter Upgrade([NotNull] V17.OneEuroFilter old) =>
        new()
        {
            BodyPart = (BodyPart)old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative
        };
}

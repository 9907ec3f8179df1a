/*
 * Carries a single reduction amount, copied unchanged from the V17 filter during an upgrade.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public sealed class KeyframeReductionFilter
{
    public float ReductionAmount { set; get; }

    [NotNull]
    public static KeyframeReductionFilter Upgrade([NotNull] global::Brilemex.Serialization.V17.KeyframeReductionFilter old) =>
        new() { ReductionAmount = old.ReductionAmount };
}

/*
 * Holds one float reduction amount. Upgrade copies it unchanged, and Clip.Upgrade maps each old
 * filter to one new filter in order.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade(
            [NotNull] global::Brilemex.Serialization.V3.KeyframeReductionFilter old) =>
            new KeyframeReductionFilter { ReductionAmount = old.ReductionAmount };
    }
}

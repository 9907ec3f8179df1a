using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;

namespace Brilemex.Serialization.V4
{
    /// <summary>
    /// V4 keyframe reduction settings. ReductionAmount carries over unchanged.
    /// </summary>
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade(
            [NotNull] Brilemex.Serialization.V3.KeyframeReductionFilter old) =>
            new KeyframeReductionFilter { ReductionAmount = old.ReductionAmount };
    }
}

/*
 * Holds a float threshold and a float offset. Upgrade copies both from the V3 filter unchanged,
 * and Clip.Upgrade keeps the filters in their old order.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade(
            [NotNull] global::Brilemex.Serialization.V3.RemoveFootSlidingFilter old) =>
            new RemoveFootSlidingFilter { Threshold = old.Threshold, Offset = old.Offset };
    }
}

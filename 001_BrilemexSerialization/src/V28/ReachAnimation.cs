/*
 * Pairs a reach target with its intervals; Upgrade casts the target by numeric enum value and
 * upgrades each interval, keeping their order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }

        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }

        public static ReachAnimation Upgrade(V27.ReachAnimation old)
        {
            return new ReachAnimation
            {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
        }
    }
}

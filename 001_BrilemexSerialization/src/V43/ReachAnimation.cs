/*
 * Holds a V43 reach animation: a target enum and a list of transition intervals, upgraded from
 * V42.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class ReachAnimation
    {
        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }

        public ReachTarget Target { get; set; }

        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V42.ReachAnimation old)
        {
            // Target is cast by its numeric value, and each interval is converted in list order
            // into a new list.
            return new ReachAnimation
            {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
        }
    }
}

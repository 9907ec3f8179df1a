using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    /// <summary>
    /// A reach target together with the time intervals, including transitions, during which it is
    /// reached.
    /// </summary>
    public sealed class ReachAnimation {
        /// <summary>
        /// Intervals and transition to reach this target.
        /// </summary>
        [NotNull]
        public List<IntervalWithTransition> Intervals {get;set;}

        /// <summary>
        /// Object to reach.
        /// </summary>
        public ReachTarget Target {get;set;}

        /// <summary>
        /// Upgrade a ReachAnimation V46 into a ReachAnimation V9.
        /// </summary>
        [NotNull]
        public static ReachAnimation Upgrade([NotNull] global::Brilemex.Serialization.V46.ReachAnimation old) {
            // Target is cast by its numeric value, so an undefined value stays as it is. Interval
            // order is kept.
            return new ReachAnimation {
                Target = (ReachTarget)old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Reach animation on one audio track
    /// </summary>
    /// <seealso cref="V33.ReachAnimation"/>
    public sealed class ReachAnimation {
        /// <summary>
        /// Current
        /// </summary>
        public ReachTarget Target { get; set; }
        /// <summary>
        /// Frame intervals where reach is showing
        /// </summary>
        /// <seealso cref="IntervalWithTransition"/>
        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }

        /// <summary>
        /// Upgrades a V33 reach animation to V34
        /// </summary>
        /// <param name="old">V33 reach animation</param>
        /// <returns>V34 reach animation</returns>
        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V33.ReachAnimation old) {
            // Target is cast by numeric value, so ReachTarget must keep the V33 numbering.
            // Intervals are upgraded in their original order.
            return new ReachAnimation {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
        }
    }
}

/*
 * V33 reach animation: a reach target enum plus a list of timed intervals with transitions.
 * Upgrade converts the target by numeric cast and each interval through
 * IntervalWithTransition.Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }
        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }

        /// <summary>
        /// Intervals must be non-null, because Select throws on a null source. The result is a new
        /// list.
        /// </summary>
        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V32.ReachAnimation old) =>
            new ReachAnimation
            {
                Target = (ReachTarget)old.Target,
                Intervals = old
                    .Intervals
                    .Select(IntervalWithTransition.Upgrade)
                    .ToList()
            };
    }

    /// <summary>
    /// A value type, so Upgrade copies the four floats as they are and does not check their order
    /// or check that the transition lies within the interval.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V32.IntervalWithTransition old) =>
            new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
    }
}

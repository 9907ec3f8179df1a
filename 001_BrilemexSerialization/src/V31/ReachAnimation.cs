/*
 * Version 31 reach animation: a target and a list of intervals, each with its own transition
 * bounds. Upgrade casts the target by its numeric value and rebuilds the interval list, copying
 * the four floats of each interval unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }

        public static ReachAnimation Upgrade(V30.ReachAnimation old) =>
            new ReachAnimation
            {
                Target = (ReachTarget)old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
    }

    /// <summary>
    /// A value type, so the upgraded list holds independent copies of the four bounds.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V30.IntervalWithTransition old) =>
            new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
    }
}

/*
 * Describes reach animations as a target plus a list of time intervals, each with transition
 * bounds. The upgrade casts the target enum by numeric value. It rebuilds the interval list in
 * order through IntervalWithTransition.Upgrade, which copies the four floats.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;

    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }

        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V36.ReachAnimation old) =>
            new ReachAnimation()
            {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList(),
            };
    }

    /// <summary>
    /// A struct, so each interval is stored by value inside the list, and Upgrade returns a
    /// separate value for every element.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V36.IntervalWithTransition old) =>
            new IntervalWithTransition()
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo,
            };
    }
}

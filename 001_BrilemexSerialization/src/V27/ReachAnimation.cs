/*
 * Upgrades a version 26 reach animation. It casts the target enum by number and copies each
 * interval with its transition bounds into a new list in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V27
{
    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }

        /// <summary>
        /// Because of the numeric cast, ReachTarget must keep the version 26 numbering. A number
        /// with no matching member becomes an undefined enum value rather than an error.
        /// </summary>
        public static ReachAnimation Upgrade(V26.ReachAnimation old) =>
            new ReachAnimation
            {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
    }

    /// <summary>
    /// Being a struct, each upgraded interval is its own value in the new list and holds four
    /// floats copied unchanged.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V26.IntervalWithTransition old) =>
            new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
    }
}

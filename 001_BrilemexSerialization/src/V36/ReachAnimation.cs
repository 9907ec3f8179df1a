/*
 * Defines a reach animation as a target plus a list of intervals. It upgrades from V35 by casting
 * the target enum by integer value and copying each interval field by field.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }

        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V35.ReachAnimation old)
        {
            return new ReachAnimation()
            {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
        }
    }
    
    /// <summary>
    /// A struct, so each interval is copied by value into the new list; the four floats are copied
    /// without any check of their order.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V35.IntervalWithTransition old)
        {
            return new IntervalWithTransition()
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
        }
    }
}

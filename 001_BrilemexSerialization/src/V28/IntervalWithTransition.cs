/*
 * Holds an interval's From and To bounds and its TransitionFrom and TransitionTo values; Upgrade
 * copies all four floats unchanged, with no frame-rate conversion.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public struct IntervalWithTransition
    {
        public float From { get; set; }

        public float To { get; set; }

        public float TransitionFrom { get; set; }

        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V27.IntervalWithTransition old)
        {
            return new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
        }
    }
}

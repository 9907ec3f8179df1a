/*
 * Holds a V43 float interval with separate transition bounds, copied from V42.
 */
namespace Brilemex.Serialization.V43
{
    /// <summary>
    /// As a struct, it is copied on assignment, and a default instance has all four bounds at zero.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }

        public float To { get; set; }

        public float TransitionFrom { get; set; }

        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V42.IntervalWithTransition old)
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

/*
 * Stores a float interval with transition bounds as a value type, and upgrades the V46 struct by
 * copying its four fields.
 */
namespace Brilemex.Serialization {
    public struct IntervalWithTransition {
        public float From {get;set;}
        public float To {get;set;}
        public float TransitionFrom {get;set;}
        public float TransitionTo {get;set;}

        /// <summary>
        /// Takes the old struct by value, so there is no null case.
        /// </summary>
        public static IntervalWithTransition Upgrade(global::Brilemex.Serialization.V46.IntervalWithTransition old) {
            return new IntervalWithTransition {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
        }
    }
}

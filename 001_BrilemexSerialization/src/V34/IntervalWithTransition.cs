namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// An interval that says something about its <see cref="TransitionFrom"/> and <see cref="TransitionTo"/> transition points.
    /// </summary>
    /// <seealso cref="Interval"/>
    /// <seealso cref="V33.IntervalWithTransition"/>
    public struct IntervalWithTransition {
        /// <summary>
        /// The starting frame position (inclusive)
        /// </summary>
        public float From { get; set; }
        /// <summary>
        /// The end frame position (inclusive)
        /// </summary>
        public float To { get; set; }
        /// <summary>
        /// The transition point at which the segment gets highest intensity
        /// </summary>
        /// <remarks>
        /// Scales the resulting transition linearly by this value's ratio to <see cref="TransitionTo"/>.
        /// </remarks>
        public float TransitionFrom { get; set; }
        /// <summary>
        /// The transition point where the segment ends to follow
        /// </summary>
        /// <remarks>
        /// Scales the resulting transition linearly by this value's ratio to <see cref="TransitionFrom"/>.
        /// </remarks>
        public float TransitionTo { get; set; }

        /// <summary>
        /// Upgrades a V33 interval with transition to V34
        /// </summary>
        /// <param name="old">V33 interval with transition</param>
        /// <returns>V34 interval with transition</returns>
        public static IntervalWithTransition Upgrade(V33.IntervalWithTransition old) {
            // This is a struct, so the result is a value copy, and both bounds remain inclusive
            // float frame positions. Nothing checks that From is at most To or that the transition
            // points lie inside the interval, so values that are out of order are carried over as
            // they were.
            return new IntervalWithTransition {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
        }
    }
}

using JetBrains.Annotations;

namespace Brilemex.Serialization {
    /// <summary>
    /// Lens distortion terms, three radial (K) and two tangential (P). They are doubles so they
    /// keep calibration precision.
    /// </summary>
    public sealed class DistortionCoefficients {
        /// <summary>
        /// Radial distortion.
        /// </summary>
        public double K1 {get;set;}

        /// <summary>
        /// Radial distortion.
        /// </summary>
        public double K2 {get;set;}

        /// <summary>
        /// Radial distortion.
        /// </summary>
        public double K3 {get;set;}

        /// <summary>
        /// Tangential distortion.
        /// </summary>
        public double P1 {get;set;}

        /// <summary>
        /// Tangential distortion.
        /// </summary>
        public double P2 {get;set;}

        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] global::Brilemex.Serialization.V46.DistortionCoefficients old) {
            // Each coefficient is copied to the field of the same name. The assignment order does
            // not matter.
            return new DistortionCoefficients {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3
            };
        }
    }
}

namespace Brilemex.Serialization.V4
{
    /// <summary>
    /// Lens distortion coefficients. The field order K1, K2, P1, P2, K3 matches the common
    /// five-coefficient layout.
    /// </summary>
    public struct DistortionCoefficients
    {
        /// <summary>
        /// The radial distortion coefficients, k1 and k2.
        /// </summary>
        public float K1 { get; set; }

        public float K2 { get; set; }

        /// <summary>
        /// The tangential distortion coefficients, p1 and p2.
        /// </summary>
        public float P1 { get; set; }

        public float P2 { get; set; }

        /// <summary>
        /// The radial distortion coefficient k3.
        /// </summary>
        public float K3 { get; set; }

        /// <summary>
        /// All five values are copied unchanged, and none are reordered between versions.
        /// </summary>
        public static DistortionCoefficients Upgrade(global::Brilemex.Serialization.V3.DistortionCoefficients old) =>
            new DistortionCoefficients { K1 = old.K1, K2 = old.K2, P1 = old.P1, P2 = old.P2, K3 = old.K3 };
    }
}

/*
 * Holds the five lens distortion coefficients of a camera calibration and upgrades them from V36
 * as a plain field-for-field copy of the doubles, with no rescaling or reordering.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649
    using JetBrains.Annotations;

    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }
        public double K3 { get; set; }

        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] V36.DistortionCoefficients old) =>
            new DistortionCoefficients()
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3,
            };
    }
}

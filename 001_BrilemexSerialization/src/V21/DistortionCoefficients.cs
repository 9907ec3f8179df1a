/*
 * Five double-precision distortion coefficients, K1, K2, P1, P2 and K3, copied from V20 with no
 * change. They stay doubles throughout, unlike in ExtrinsicsMatrix.Upgrade.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }
        public double K3 { get; set; }

        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] V20.DistortionCoefficients old) =>
            new DistortionCoefficients
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3
            };
    }
}

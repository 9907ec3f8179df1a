/*
 * Holds V43 lens distortion coefficients, three K terms and two P terms, copied value for value
 * from V42.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }

        public double K2 { get; set; }

        public double K3 { get; set; }

        public double P1 { get; set; }

        public double P2 { get; set; }

        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] V42.DistortionCoefficients old)
        {
            // The assignment order differs from the declaration order, but this has no effect
            // because each property is copied on its own.
            return new DistortionCoefficients
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3
            };
        }
    }
}

/*
 * Five double coefficients, K1 to K3 and P1 and P2. Upgrade copies each one to the property of the
 * same name, so their order in the initializer does not matter.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
{
    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double K3 { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }

        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] V41.DistortionCoefficients old) =>
            new DistortionCoefficients
            {
                K1 = old.K1, K2 = old.K2, P1 = old.P1, P2 = old.P2, K3 = old.K3,
            };
    }
}

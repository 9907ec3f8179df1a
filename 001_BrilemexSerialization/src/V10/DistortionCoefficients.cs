/*
 * Holds five float coefficients. Upgrade copies K1, K2, P1, P2 and K3 one by one from the V9 type
 * into a new instance.
 */
namespace Brilemex.Serialization.V10
{
    public sealed class DistortionCoefficients
    {
        public float K1 { get; set; }
        public float K2 { get; set; }
        public float P1 { get; set; }
        public float P2 { get; set; }
        public float K3 { get; set; }

        /// <summary>
        /// A null old throws NullReferenceException when it reads old.K1.
        /// </summary>
        public static DistortionCoefficients Upgrade(V9.DistortionCoefficients old)
        {
            return new DistortionCoefficients()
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

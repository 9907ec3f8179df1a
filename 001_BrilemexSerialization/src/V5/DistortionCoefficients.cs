/*
 * Holds five float coefficients named K1, K2, P1, P2 and K3 as a value type, and Upgrade copies
 * each one from the V4 struct; because it is a struct, the result is an independent copy.
 */
namespace Brilemex.Serialization.V5
{
    public struct DistortionCoefficients
    {
        public float K1 { get; set; }
        public float K2 { get; set; }
        public float P1 { get; set; }
        public float P2 { get; set; }
        public float K3 { get; set; }
        
        public static DistortionCoefficients Upgrade(V4.DistortionCoefficients old)
        {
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

/*
 * Holds five float coefficients, K1, K2, P1, P2 and K3, and converts the V7 form by copying each
 * value; a null old throws because Upgrade reads it directly.
 */
namespace Brilemex.Serialization.V8
{

    public sealed class DistortionCoefficients
    {
        public float K1 { get; set; }
        public float K2 { get; set; }
        public float P1 { get; set; }
        public float P2 { get; set; }
        public float K3 { get; set; }

        public static DistortionCoefficients Upgrade(global::Brilemex.Serialization.V7.DistortionCoefficients old) => new DistortionCoefficients()
        {
            K1 = old.K1,
            K2 = old.K2,
            P1 = old.P1,
            P2 = old.P2,
            K3 = old.K3,
        };
    }
}

/*
 * Holds five float coefficients, K1, K2, P1, P2 and K3, and moves them from the V8 type into V9
 * one field at a time; IntrinsicsCalibrationPreset.Upgrade calls this for its
 * DistortionCoefficients.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V9
{
    public sealed class DistortionCoefficients
    {
        public float K1 { get; set; }
        
        public float K2 { get; set; }
        
        public float P1 { get; set; }
        
        public float P2 { get; set; }
        
        public float K3 { get; set; }

        public static DistortionCoefficients Upgrade(V8.DistortionCoefficients old)
            => new DistortionCoefficients()
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3
            };
    }
}

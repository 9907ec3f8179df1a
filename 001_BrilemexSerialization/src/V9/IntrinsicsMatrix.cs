/*
 * Holds twelve floats, M00 through M23, and converts a V8 matrix into this V9 type by assigning
 * each one by name.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V9
{
    /// <summary>
    /// Unlike ExtrinsicsMatrix there are no M30 to M33 fields, so only twelve values are stored.
    /// </summary>
    public sealed class IntrinsicsMatrix
    {
        public float M00 { get; set; }
        
        public float M01 { get; set; }
        
        public float M02 { get; set; }
        
        public float M03 { get; set; }
        
        public float M10 { get; set; }
        
        public float M11 { get; set; }
        
        public float M12 { get; set; }
        
        public float M13 { get; set; }
        
        public float M20 { get; set; }
        
        public float M21 { get; set; }
        
        public float M22 { get; set; }
        
        public float M23 { get; set; }

        /// <summary>
        /// No null check precedes the reads, so a null V8 matrix throws NullReferenceException;
        /// IntrinsicsCalibrationPreset.Upgrade calls this for its IntrinsicsMatrix.
        /// </summary>
        public static IntrinsicsMatrix Upgrade(V8.IntrinsicsMatrix old) => new IntrinsicsMatrix()
        {
            M00 = old.M00,
            M01 = old.M01,
            M02 = old.M02,
            M03 = old.M03,
            M10 = old.M10,
            M11 = old.M11,
            M12 = old.M12,
            M13 = old.M13,
            M20 = old.M20,
            M21 = old.M21,
            M22 = old.M22,
            M23 = old.M23
        };
    }
}

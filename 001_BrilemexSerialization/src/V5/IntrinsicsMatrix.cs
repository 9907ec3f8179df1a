/*
 * Stores a matrix of twelve floats, M00 to M23, in three groups of four by first digit, and
 * upgrades it from V4 by copying each element to the property of the same name.
 */
namespace Brilemex.Serialization.V5
{
    /// <summary>
    /// Unlike ExtrinsicsMatrix, it has no M3x group, so it holds twelve elements rather than
    /// sixteen. Being a struct, it is copied by value wherever it is assigned.
    /// </summary>
    public struct IntrinsicsMatrix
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

        public static IntrinsicsMatrix Upgrade(V4.IntrinsicsMatrix old)
        {
            return new IntrinsicsMatrix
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
}

/*
 * Holds sixteen float fields, M00 through M33, as a value type, and builds the V4 form from the V3
 * one entry by entry.
 */
namespace Brilemex.Serialization.V4
{
    public struct ExtrinsicsMatrix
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
        public float M30 { get; set; }
        public float M31 { get; set; }
        public float M32 { get; set; }
        public float M33 { get; set; }

        /// <summary>
        /// All sixteen fields are copied unchanged. Because this type is a struct, the result is a
        /// separate value, and later edits to it do not reach the old one.
        /// </summary>
        public static ExtrinsicsMatrix Upgrade(global::Brilemex.Serialization.V3.ExtrinsicsMatrix old) =>
            new ExtrinsicsMatrix
            {
                M00 = old.M00, M01 = old.M01, M02 = old.M02, M03 = old.M03,
                M10 = old.M10, M11 = old.M11, M12 = old.M12, M13 = old.M13,
                M20 = old.M20, M21 = old.M21, M22 = old.M22, M23 = old.M23,
                M30 = old.M30, M31 = old.M31, M32 = old.M32, M33 = old.M33,
            };
    }
}

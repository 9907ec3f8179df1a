/*
 * Holds the version 10 calibration entries as settable single-precision properties, with one
 * static Upgrade per class that builds a new version 10 object from the matching version 9 object.
 * No entry is computed; each is read from the argument and written to the property of the same
 * name. The new object is what the version 11 Upgrade methods take as input, so stored data moves
 * forward one version per call.
 */
namespace Brilemex.Serialization.V10
{
    /// <summary>
    /// Version 10 intrinsics, three rows by four columns; Upgrade copies version 9's entries unchanged.
    /// </summary>
    public sealed class IntrinsicsMatrix
    {
        /// <summary>
        /// Entries are float, so each keeps about seven significant decimal digits; a newly
        /// constructed matrix has every entry at 0 until it is set.
        /// </summary>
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
        /// All twelve properties are assigned name for name, so no entry is reordered or
        /// transposed; a property added to this class without its own line in the initializer would
        /// stay 0 after an upgrade.
        /// </summary>
        public static IntrinsicsMatrix Upgrade(V9.IntrinsicsMatrix old) =>
            new IntrinsicsMatrix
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

    /// <summary>
    /// Version 10 four-by-four extrinsics; Upgrade copies version 9's entries unchanged.
    /// </summary>
    public sealed class ExtrinsicsMatrix
    {
        /// <summary>
        /// Sixteen float entries; like the intrinsics, each starts at 0 on a new instance.
        /// </summary>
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
        /// Every one of the sixteen entries, including M30 through M33, is copied to the property
        /// of the same name and none is derived, so the result matches the argument entry for
        /// entry.
        /// </summary>
        public static ExtrinsicsMatrix Upgrade(V9.ExtrinsicsMatrix old) =>
            new ExtrinsicsMatrix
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
                M23 = old.M23,
                M30 = old.M30,
                M31 = old.M31,
                M32 = old.M32,
                M33 = old.M33
            };
    }
}

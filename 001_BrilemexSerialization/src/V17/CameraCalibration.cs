/*
 * Keeps version 16's calibration layout unchanged in double precision. Each Upgrade copies a
 * version 16 object into a new version 17 object, entry by entry and name for name. The copy is
 * exact, so every stored double, including NaN or infinity, comes out the same. Intrinsics,
 * extrinsics and distortion terms upgrade independently, and the results feed the version 18
 * Upgrade methods.
 */
namespace Brilemex.Serialization.V17
{
    /// <summary>
    /// Version 17 intrinsics, three rows by four columns; Upgrade copies version 16's entries unchanged.
    /// </summary>
    public sealed class IntrinsicsMatrix
    {
        /// <summary>
        /// All twelve entries start at 0 on a new instance and are overwritten by Upgrade.
        /// </summary>
        public double M00 { get; set; }
        public double M01 { get; set; }
        public double M02 { get; set; }
        public double M03 { get; set; }
        public double M10 { get; set; }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M13 { get; set; }
        public double M20 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double M23 { get; set; }

        /// <summary>
        /// Builds a new object and leaves the version 16 argument as it was. For example, an M11 of
        /// 1200.25 stays exactly 1200.25. A null argument throws NullReferenceException.
        /// </summary>
        public static IntrinsicsMatrix Upgrade(V16.IntrinsicsMatrix old) =>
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
    /// Version 17 four-by-four extrinsics; Upgrade copies version 16's entries unchanged.
    /// </summary>
    public sealed class ExtrinsicsMatrix
    {
        /// <summary>
        /// Sixteen double entries, each defaulting to 0.
        /// </summary>
        public double M00 { get; set; }
        public double M01 { get; set; }
        public double M02 { get; set; }
        public double M03 { get; set; }
        public double M10 { get; set; }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M13 { get; set; }
        public double M20 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double M23 { get; set; }
        public double M30 { get; set; }
        public double M31 { get; set; }
        public double M32 { get; set; }
        public double M33 { get; set; }

        /// <summary>
        /// Copies all sixteen entries to their same-named properties with no transposition. A
        /// property added here needs a matching assignment, or upgraded data reads 0 for it.
        /// </summary>
        public static ExtrinsicsMatrix Upgrade(V16.ExtrinsicsMatrix old) =>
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

    /// <summary>
    /// Version 17 lens distortion terms; Upgrade copies version 16's five values unchanged.
    /// </summary>
    public sealed class DistortionCoefficients
    {
        /// <summary>
        /// Five double terms, each 0 until set.
        /// </summary>
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }
        public double K3 { get; set; }

        /// <summary>
        /// Each value goes to the property of the same name, so the five terms keep their places. A
        /// null argument throws NullReferenceException.
        /// </summary>
        public static DistortionCoefficients Upgrade(V16.DistortionCoefficients old) =>
            new DistortionCoefficients
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3
            };
    }
}

/*
 * Holds a 4x4 extrinsics matrix as sixteen doubles. Upgrading from V20 returns the old matrix with
 * its Y and Z input axes exchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V21
{
    public sealed class ExtrinsicsMatrix
    {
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

        [NotNull]
        public static ExtrinsicsMatrix Upgrade(
            [NotNull] V20.ExtrinsicsMatrix old)
        {
            // Unity's Matrix4x4 constructor takes columns, so the first Vector4 (M00, M10, M20,
            // M30) is column 0 and each old Mij lands at mij. The second matrix exchanges axes 1
            // and 2. Multiplying by it on the right swaps columns 1 and 2: a row (a, b, c, d)
            // becomes (a, c, b, d). The result applied to (x, y, z, w) therefore equals the old
            // matrix applied to (x, z, y, w). That permutation has determinant -1, so handedness
            // flips.
            var matrix4X4 = new Matrix4x4(
                    new Vector4((float) old.M00, (float) old.M10, (float) old.M20, (float) old.M30),
                    new Vector4((float) old.M01, (float) old.M11, (float) old.M21, (float) old.M31),
                    new Vector4((float) old.M02, (float) old.M12, (float) old.M22, (float) old.M32),
                    new Vector4((float) old.M03, (float) old.M13, (float) old.M23, (float) old.M33))
                * new Matrix4x4(
                    new Vector4(1f, 0f, 0f, 0f),
                    new Vector4(0f, 0f, 1f, 0f),
                    new Vector4(0f, 1f, 0f, 0f),
                    new Vector4(0f, 0f, 0f, 1f));

            // Values are read back from the float matrix, so they keep only single precision; for
            // example, 0.1 comes back as 0.100000001490116.
            return new ExtrinsicsMatrix
            {
                M00 = matrix4X4.m00,
                M01 = matrix4X4.m01,
                M02 = matrix4X4.m02,
                M03 = matrix4X4.m03,
                M10 = matrix4X4.m10,
                M11 = matrix4X4.m11,
                M12 = matrix4X4.m12,
                M13 = matrix4X4.m13,
                M20 = matrix4X4.m20,
                M21 = matrix4X4.m21,
                M22 = matrix4X4.m22,
                M23 = matrix4X4.m23,
                M30 = matrix4X4.m30,
                M31 = matrix4X4.m31,
                M32 = matrix4X4.m32,
                M33 = matrix4X4.m33
            };
        }
    }
}

/*
 * Holds a camera pose as sixteen doubles and converts it to and from a flat 0 to 15 index, a row
 * and column index, Unity's float Matrix4x4, the serialized ExtrinsicsMatrix and a text form. The
 * row and column indexer, the cast to Matrix4x4, TryParse and ToString all go through the flat
 * indexer, so they share one row-major order. ToString and TryParse form a pair: the ", " that
 * ToString writes is among the separators TryParse splits on. Paths through float lose precision,
 * while paths through double keep it.
 */
using System;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// A camera's 4x4 extrinsic matrix (camera to world), sixteen doubles in row-major
    /// M{row}{col} order like the stored ExtrinsicsMatrix. The translation is the last column.
    /// </summary>
    public struct CameraExtrinsics : IEquatable<CameraExtrinsics>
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

        /// <summary>
        /// Arguments come in row-major order: the first four fill row 0, and the last four form the
        /// bottom row.
        /// </summary>
        public CameraExtrinsics(double m00, double m01, double m02, double m03, double m10, double m11, double m12, double m13, double m20, double m21, double m22, double m23, double m30, double m31, double m32, double m33)
        {
            M00 = m00;
            M01 = m01;
            M02 = m02;
            M03 = m03;
            M10 = m10;
            M11 = m11;
            M12 = m12;
            M13 = m13;
            M20 = m20;
            M21 = m21;
            M22 = m22;
            M23 = m23;
            M30 = m30;
            M31 = m31;
            M32 = m32;
            M33 = m33;
        }

        public static CameraExtrinsics Identity => new CameraExtrinsics(1d, 0d, 0d, 0d, 0d, 1d, 0d, 0d, 0d, 0d, 1d, 0d, 0d, 0d, 0d, 1d);

        /// <summary>
        /// The starting point of a calibration: a camera at the origin looking down +Z.
        /// </summary>
        public static CameraExtrinsics Default => Identity;

        /// <summary>
        /// A constant 16, which bounds the loops in IsValid and ToString and matches the indexer's
        /// valid range.
        /// </summary>
        public int Length => 16;

        /// <summary>
        /// The flat index is row * 4 + column. For example, 7 is row 1, column 3, which is M13, the
        /// same value as Ty. Any index outside 0 to 15 throws ArgumentOutOfRangeException.
        /// </summary>
        public double this[int index]
        {
            get => index switch
            {
                0 => M00,
                1 => M01,
                2 => M02,
                3 => M03,
                4 => M10,
                5 => M11,
                6 => M12,
                7 => M13,
                8 => M20,
                9 => M21,
                10 => M22,
                11 => M23,
                12 => M30,
                13 => M31,
                14 => M32,
                15 => M33,
                _ => throw new ArgumentOutOfRangeException(nameof(index))
            };
            set
            {
                switch (index)
                {
                    case 0: M00 = value; break;
                    case 1: M01 = value; break;
                    case 2: M02 = value; break;
                    case 3: M03 = value; break;
                    case 4: M10 = value; break;
                    case 5: M11 = value; break;
                    case 6: M12 = value; break;
                    case 7: M13 = value; break;
                    case 8: M20 = value; break;
                    case 9: M21 = value; break;
                    case 10: M22 = value; break;
                    case 11: M23 = value; break;
                    case 12: M30 = value; break;
                    case 13: M31 = value; break;
                    case 14: M32 = value; break;
                    case 15: M33 = value; break;
                    default: throw new ArgumentOutOfRangeException(nameof(index));
                }
            }
        }

        public double this[int row, int column]
        {
            // Computes the flat index: (2, 3) gives 2 * 4 + 3 = 11, which is M23, or Tz.
            get => this[row * 4 + column];
            set => this[row * 4 + column] = value;
        }

        /// <summary>
        /// The camera's position: the translation column.
        /// </summary>
        public Vector3 Position
        {
            // Narrows each double to float, so a translation such as 123456.789012 comes back
            // rounded to about seven significant digits. The setter widens float to double
            // exactly.
            get => new Vector3((float)M03, (float)M13, (float)M23);
            set
            {
                M03 = value.x;
                M13 = value.y;
                M23 = value.z;
            }
        }

        /// <summary>
        /// True when every cell is finite and the bottom row is 0, 0, 0, 1.
        /// </summary>
        public bool IsValid()
        {
            // Checks for NaN and infinity first, so a non-finite cell anywhere fails the check
            // before the bottom row is tested.
            for (int i = 0; i < Length; i++)
                if (double.IsNaN(this[i]) || double.IsInfinity(this[i])) return false;
            // The comparisons are exact, so a bottom row such as 0, 0, 1e-17, 1 is rejected.
            return M30 == 0d && M31 == 0d && M32 == 0d && M33 == 1d;
        }

        /// <summary>
        /// The rotation block (R{row}{col}) and the translation column (Tx, Ty, Tz).
        /// </summary>
        public double R00 => M00;
        public double R01 => M01;
        public double R02 => M02;
        public double R10 => M10;
        public double R11 => M11;
        public double R12 => M12;
        public double R20 => M20;
        public double R21 => M21;
        public double R22 => M22;
        public double Tx => M03;
        public double Ty => M13;
        public double Tz => M23;

        /// <summary>
        /// Unity's Matrix4x4 indexer takes row then column, so cell e[r, c] lands at m[r, c]. Each
        /// value is cut to float.
        /// </summary>
        public static explicit operator Matrix4x4(CameraExtrinsics e)
        {
            var m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    m[r, c] = (float)e[r, c];
            return m;
        }

        /// <summary>
        /// Widens each float to double exactly, so casting from Matrix4x4 and back again gives the
        /// same matrix. Going from double to float and back does not always give the original.
        /// </summary>
        public static explicit operator CameraExtrinsics(Matrix4x4 m) => new CameraExtrinsics(m.m00, m.m01, m.m02, m.m03, m.m10, m.m11, m.m12, m.m13, m.m20, m.m21, m.m22, m.m23, m.m30, m.m31, m.m32, m.m33);

        /// <summary>
        /// NotNull is only an analysis hint; a null argument still throws NullReferenceException
        /// here.
        /// </summary>
        public static CameraExtrinsics FromExtrinsicsMatrix([NotNull] Serialization.ExtrinsicsMatrix m) => new CameraExtrinsics(m.M00, m.M01, m.M02, m.M03, m.M10, m.M11, m.M12, m.M13, m.M20, m.M21, m.M22, m.M23, m.M30, m.M31, m.M32, m.M33);

        [NotNull]
        public Serialization.ExtrinsicsMatrix ToExtrinsicsMatrix() => new Serialization.ExtrinsicsMatrix { M00 = M00, M01 = M01, M02 = M02, M03 = M03, M10 = M10, M11 = M11, M12 = M12, M13 = M13, M20 = M20, M21 = M21, M22 = M22, M23 = M23, M30 = M30, M31 = M31, M32 = M32, M33 = M33 };

        /// <summary>
        /// Reads sixteen numbers in row-major order, as ToString writes them; commas, semicolons,
        /// brackets and white space separate them.
        /// </summary>
        public static bool TryParse(string text, out CameraExtrinsics result)
        {
            // On failure result is left at default, where all sixteen cells are 0, even M33. That
            // is not Identity, and IsValid returns false for it.
            result = default;
            if (string.IsNullOrWhiteSpace(text)) return false;
            // RemoveEmptyEntries lets runs of separators such as "], [" count as one gap. A comma
            // used as a decimal mark would split one number into two and break the count.
            var parts = text.Split(new[] { ',', ';', ' ', '\t', '\r', '\n', '[', ']', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            // Demands exactly sixteen tokens; fifteen or seventeen fail.
            if (parts.Length != 16) return false;
            for (int i = 0; i < 16; i++)
            {
                // InvariantCulture with NumberStyles.Float accepts a sign, a decimal point and an
                // exponent such as 1e-3, and it also reads "NaN" and "Infinity". It does not
                // accept thousands separators.
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var value)) return false;
                // Writes through the flat indexer on the out struct. A bad token later on returns
                // false with the earlier cells already filled, so result should not be read after
                // a false return.
                result[i] = value;
            }
            return true;
        }

        public override string ToString()
        {
            var cells = new string[Length];
            // The "R" format is meant to round-trip each double exactly through TryParse.
            for (int i = 0; i < cells.Length; i++) cells[i] = this[i].ToString("R", CultureInfo.InvariantCulture);
            return string.Join(", ", cells);
        }

        /// <summary>
        /// double.Equals treats NaN as equal to NaN, so two matrices holding NaN in the same cell
        /// compare equal through == as well.
        /// </summary>
        public bool Equals(CameraExtrinsics other) => M00.Equals(other.M00) && M01.Equals(other.M01) && M02.Equals(other.M02) && M03.Equals(other.M03) && M10.Equals(other.M10) && M11.Equals(other.M11) && M12.Equals(other.M12) && M13.Equals(other.M13) && M20.Equals(other.M20) && M21.Equals(other.M21) && M22.Equals(other.M22) && M23.Equals(other.M23) && M30.Equals(other.M30) && M31.Equals(other.M31) && M32.Equals(other.M32) && M33.Equals(other.M33);

        public override bool Equals(object obj) => obj is CameraExtrinsics other && Equals(other);

        /// <summary>
        /// Hashes only the diagonal and the translation. Equal matrices therefore hash alike, and
        /// matrices that differ only off the diagonal of the rotation or in the bottom row collide.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(M00, M11, M22, M03, M13, M23);

        public static bool operator ==(CameraExtrinsics a, CameraExtrinsics b) => a.Equals(b);

        public static bool operator !=(CameraExtrinsics a, CameraExtrinsics b) => !a.Equals(b);
    }
}

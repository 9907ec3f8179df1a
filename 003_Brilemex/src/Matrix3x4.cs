/*
 * Holds a 3x4 matrix of doubles in twelve row-major cells, reachable by name, by a flat index 0 to
 * 11, or by row and column, which is turned into the flat index. Static factories build
 * camera-style matrices from an IntrinsicMatrix, a Unity camera, a frame size or fields of view,
 * and ToIntrinsicMatrix copies the cells back out. ToString writes nested bracketed rows that
 * TryParse reads with a TextStream cursor handed by reference through Eat, NextDouble and
 * SkipWhiteSpace, so each step resumes where the last one stopped. Equality and hashing cover all
 * twelve cells.
 */
using System;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using Brilemex.Serialization;

namespace Brilemex
{
    /// <summary>
    /// As a struct with settable cells, every copy changes independently, and default(Matrix3x4)
    /// has all cells zero.
    /// </summary>
    public struct Matrix3x4 : IEquatable<Matrix3x4>
    {
        /// <summary>
        /// Takes a 3x3 block and chains to the twelve-argument constructor with zeros for Cell03,
        /// Cell13 and Cell23.
        /// </summary>
        public Matrix3x4(double m00, double m01, double m02,
            double m10, double m11, double m12,
            double m20, double m21, double m22)
            : this(m00, m01, m02, 0, m10, m11, m12, 0, m20, m21, m22, 0)
        {
        }

        public Matrix3x4(double m00, double m01, double m02, double m03,
            double m10, double m11, double m12, double m13,
            double m20, double m21, double m22, double m23)
        {
            Cell00 = m00;
            Cell01 = m01;
            Cell02 = m02;
            Cell03 = m03;
            Cell10 = m10;
            Cell11 = m11;
            Cell12 = m12;
            Cell13 = m13;
            Cell20 = m20;
            Cell21 = m21;
            Cell22 = m22;
            Cell23 = m23;
        }

        /// <summary>
        /// Reads [r, 0..3] for rows 0 to 2; an array smaller than 3x4 makes the array indexer
        /// throw, and extra rows or columns are ignored.
        /// </summary>
        public Matrix3x4(double[,] values)
        {
            Cell00 = values[0, 0];
            Cell01 = values[0, 1];
            Cell02 = values[0, 2];
            Cell03 = values[0, 3];

            Cell10 = values[1, 0];
            Cell11 = values[1, 1];
            Cell12 = values[1, 2];
            Cell13 = values[1, 3];

            Cell20 = values[2, 0];
            Cell21 = values[2, 1];
            Cell22 = values[2, 2];
            Cell23 = values[2, 3];
        }

        public Matrix3x4(System.Collections.Generic.IReadOnlyList<double> values)
        {
            // A count of exactly 9 is read as a row-major 3x3 with a zero fourth column; any other
            // count is read as twelve row-major values, so entries past index 11 are ignored and a
            // shorter list is indexed past its end.
            if (values.Count == 9)
            {
                Cell00 = values[0];
                Cell01 = values[1];
                Cell02 = values[2];
                Cell03 = 0;

                Cell10 = values[3];
                Cell11 = values[4];
                Cell12 = values[5];
                Cell13 = 0;

                Cell20 = values[6];
                Cell21 = values[7];
                Cell22 = values[8];
                Cell23 = 0;
                return;
            }

            Cell00 = values[0];
            Cell01 = values[1];
            Cell02 = values[2];
            Cell03 = values[3];

            Cell10 = values[4];
            Cell11 = values[5];
            Cell12 = values[6];
            Cell13 = values[7];

            Cell20 = values[8];
            Cell21 = values[9];
            Cell22 = values[10];
            Cell23 = values[11];
        }

        public double Fx => Cell00;

        public double Fy => Cell11;

        public Int32 ColumnCount => 4;

        /// <summary>
        /// Always 12, from the fixed 3 rows by 4 columns.
        /// </summary>
        public Int32 ElementCount => RowCount * ColumnCount;

        public double Cx => Cell02;

        public double Cy => Cell12;

        public Int32 RowCount => 3;

        public double Skew => Cell01;

        public double Cell00 { get; set; }
        public double Cell01 { get; set; }
        public double Cell02 { get; set; }
        public double Cell03 { get; set; }
        public double Cell10 { get; set; }
        public double Cell11 { get; set; }
        public double Cell12 { get; set; }
        public double Cell13 { get; set; }
        public double Cell20 { get; set; }
        public double Cell21 { get; set; }
        public double Cell22 { get; set; }
        public double Cell23 { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="T:System.Double"/> at the designated index.
        /// </summary>
        public double this[Int32 index]
        {
            // Flat indices run row by row: index 5 is row 1, column 1 (Cell11), and index 8 starts
            // row 2.
            get =>
                index switch
                {
                    0 => Cell00,
                    1 => Cell01,
                    2 => Cell02,
                    3 => Cell03,
                    4 => Cell10,
                    5 => Cell11,
                    6 => Cell12,
                    7 => Cell13,
                    8 => Cell20,
                    9 => Cell21,
                    10 => Cell22,
                    11 => Cell23,
                    _ => throw new ArgumentOutOfRangeException(nameof(index), index, null),
                };

            set
            {
                switch (index)
                {
                    case 0:
                        Cell00 = value;

                        break;

                    case 1:
                        Cell01 = value;

                        break;

                    case 2:
                        Cell02 = value;

                        break;

                    case 3:
                        Cell03 = value;

                        break;

                    case 4:
                        Cell10 = value;

                        break;

                    case 5:
                        Cell11 = value;

                        break;

                    case 6:
                        Cell12 = value;

                        break;

                    case 7:
                        Cell13 = value;

                        break;

                    case 8:
                        Cell20 = value;

                        break;

                    case 9:
                        Cell21 = value;

                        break;

                    case 10:
                        Cell22 = value;

                        break;

                    case 11:
                        Cell23 = value;

                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(index), index, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.Double"/> at the designated row and column.
        /// </summary>
        public double this[Int32 row, Int32 column]
        {
            // Converts with row * 4 + column, so (2, 1) gives 9 and Cell21; only the combined
            // index is range-checked, by the flat indexer.
            get => this[row * ColumnCount + column];

            set => this[row * ColumnCount + column] = value;
        }

        public static Matrix3x4 FromIntrinsicMatrix([NotNull] IntrinsicMatrix matrix)
        {
            return new Matrix3x4(matrix.M00, matrix.M01, matrix.M02, matrix.M03,
                matrix.M10, matrix.M11, matrix.M12, matrix.M13,
                matrix.M20, matrix.M21, matrix.M22, matrix.M23);
        }

        public static Matrix3x4 FromCamera(UnityEngine.Camera camera)
        {
            var focalLengthMm = camera.focalLength / 1000f;

            var focalLengthX = camera.pixelWidth / (camera.sensorSize.x / 1000.0f);
            var focalLengthY = camera.pixelHeight / (camera.sensorSize.y / 1000.0f);

            // The two divisions by 1000 cancel in these products, so fx equals focalLength *
            // pixelWidth / sensorSize.x; a focal length of 50, a width of 1920 pixels and a sensor
            // width of 36 give about 2666.67.
            var fx = focalLengthMm * focalLengthX;
            var fy = focalLengthMm * focalLengthY;

            // The principal point is the pixel center, computed in float, and the nine-argument
            // constructor leaves the fourth column zero.
            return new Matrix3x4(
                fx, 0d, camera.pixelWidth / 2f,
                0, fy, camera.pixelHeight / 2f,
                0, 0, 1);
        }

        public static Matrix3x4 FromFrameSize(double imageWidth, double imageHeight)
        {
            // Both focal terms use imageWidth * 0.6 and the center uses half of each size, so
            // 640x480 gives 384 at Cell00 and Cell11 and a center of (320, 240).
            return new Matrix3x4(
                imageWidth * 0.6, 0d, imageWidth / 2,
                0d, imageWidth * 0.6, imageHeight / 2.0,
                0, 0, 1);
        }

        public static Matrix3x4 FromFieldOfView(double sourceWidth, double sourceHeight, double imageWidth,
            double imageHeight, double verticalDegrees, double horizontalDegrees, double skew = 0)
        {
            // Angles arrive in degrees and are converted in place to radians before the tangent
            // calls.
            verticalDegrees *= UnityEngine.Mathf.Deg2Rad;
            horizontalDegrees *= UnityEngine.Mathf.Deg2Rad;

            // The center comes from the source size while the focal terms below come from the
            // image size; the two pairs are used separately.
            var centerX = sourceWidth / 2d;
            var centerY = sourceHeight / 2d;

            // Half-angle pinhole relation: 1920 wide at 90 degrees gives 1920 / tan(45°) / 2 =
            // 960, and 1080 high at 60 degrees gives about 935.3; an angle of 0 makes the tangent
            // zero and a positive size's focal term infinite.
            var focalX = imageWidth / Math.Tan(horizontalDegrees / 2.0) / 2.0;
            var focalY = imageHeight / Math.Tan(verticalDegrees / 2.0) / 2.0;

            // Row-major layout with skew at Cell01, 1 at Cell22 and zeros throughout the fourth
            // column.
            return new Matrix3x4(focalX, skew, centerX, 0d, 0d, focalY, centerY, 0d, 0.0, 0, 1, 0);
        }

        public static bool operator ==(Matrix3x4 left, Matrix3x4 right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Matrix3x4 left, Matrix3x4 right)
        {
            return !left.Equals(right);
        }


        public bool Equals(Matrix3x4 other)
        {
            // Uses double.Equals rather than ==, so two cells both holding NaN count as equal, and
            // the == and != operators inherit that.
            return Cell00.Equals(other.Cell00) && Cell01.Equals(other.Cell01) && Cell02.Equals(other.Cell02) && Cell03.Equals(other.Cell03) &&
                   Cell10.Equals(other.Cell10) && Cell11.Equals(other.Cell11) && Cell12.Equals(other.Cell12) && Cell13.Equals(other.Cell13) &&
                   Cell20.Equals(other.Cell20) && Cell21.Equals(other.Cell21) && Cell22.Equals(other.Cell22) && Cell23.Equals(other.Cell23);
        }

        public override bool Equals(object obj)
        {
            if (obj is Matrix3x4 value)
            {
                return Equals(value);
            }

            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the cells in row-major order with multiply-by-397 then XOR; unchecked lets
                // the multiply wrap on overflow instead of throwing in a checked build.
                var h0 = Cell00.GetHashCode();
                h0 = (h0 * 397) ^ Cell01.GetHashCode();
                h0 = (h0 * 397) ^ Cell02.GetHashCode();
                h0 = (h0 * 397) ^ Cell03.GetHashCode();

                h0 = (h0 * 397) ^ Cell10.GetHashCode();
                h0 = (h0 * 397) ^ Cell11.GetHashCode();
                h0 = (h0 * 397) ^ Cell12.GetHashCode();
                h0 = (h0 * 397) ^ Cell13.GetHashCode();

                h0 = (h0 * 397) ^ Cell20.GetHashCode();
                h0 = (h0 * 397) ^ Cell21.GetHashCode();
                h0 = (h0 * 397) ^ Cell22.GetHashCode();
                h0 = (h0 * 397) ^ Cell23.GetHashCode();

                return h0;
            }
        }

        /// <summary>
        /// Copies the cells one-to-one into an IntrinsicMatrix, the reverse of FromIntrinsicMatrix.
        /// </summary>
        public IntrinsicMatrix ToIntrinsicMatrix()
        {
            return new IntrinsicMatrix
            {
                M00 = Cell00,
                M01 = Cell01,
                M02 = Cell02,
                M03 = Cell03,

                M10 = Cell10,
                M11 = Cell11,
                M12 = Cell12,
                M13 = Cell13,

                M20 = Cell20,
                M21 = Cell21,
                M22 = Cell22,
                M23 = Cell23
            };
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // G17 prints enough digits for each double to round-trip, and the invariant culture
            // keeps '.' as the decimal mark so ',' stays free as the separator TryParse expects;
            // rows are joined by ",\n" inside outer brackets.
            return FormattableString.Invariant($"[[{Cell00:G17}, {Cell01:G17}, {Cell02:G17}, {Cell03:G17}],\n") +
                   FormattableString.Invariant($"[{Cell10:G17}, {Cell11:G17}, {Cell12:G17}, {Cell13:G17}],\n") +
                   FormattableString.Invariant($"[{Cell20:G17}, {Cell21:G17}, {Cell22:G17}, {Cell23:G17}]]");
        }

        /// <summary>
        /// Expects '[' then three bracketed rows of four comma-separated numbers, with commas
        /// between rows, then ']'; characters SkipWhiteSpace passes over may sit between any
        /// tokens.
        /// </summary>
        public static bool TryParse(string literal, out Matrix3x4 value)
        {
            // A null literal is not checked, so the first length test in SkipWhiteSpace throws
            // NullReferenceException.
            var stream = new TextStream { Source = literal };

            // value starts with all cells zero and is filled cell by cell, so on a false return it
            // keeps the cells read before the failure.
            value = default(Matrix3x4);
            stream.Position = 0;

            if (!Eat('[', ref stream))
            {
                return false;
            }

            for (int r = 0; r < 3; r++)
            {
                if (!Eat('[', ref stream))
                {
                    return false;
                }

                for (int c = 0; c < 4; ++c)
                {
                    double d;

                    if (NextDouble(out d, ref stream))
                    {
                        // Writes through the row/column indexer, so (r, c) lands at flat index r *
                        // 4 + c.
                        value[r, c] = d;
                    }
                    else
                    {
                        return false;
                    }

                    // No comma is expected after the last column, nor, below, after the last row.
                    if (c != 3 && !Eat(',', ref stream))
                    {
                        return false;
                    }
                }

                if (!Eat(']', ref stream))
                {
                    return false;
                }

                if (r != 2 && !Eat(',', ref stream))
                {
                    return false;
                }
            }

            // Only the closing bracket is checked; any text after it is not examined.
            return Eat(']', ref stream);
        }

        /// <summary>
        /// Passed by ref so every helper advances the same Position; Source is only read.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct TextStream
        {
            public int Position;
            public string Source;
        }

        private static bool NextDouble(out double v, ref TextStream stream)
        {
            // Skipping first means the token starts at the next digit, '.', '-', ',' or bracket,
            // or at the end of the text.
            SkipWhiteSpace(ref stream);

            int begin = stream.Position;

            // A number token is taken as a run of digits, '.', exponent letters and signs; the run
            // ends at the first other character.
            while (stream.Position < stream.Source.Length && (char.IsDigit(stream.Source[stream.Position]) || ".eE+-".IndexOf(stream.Source[stream.Position]) >= 0))
            {
                ++stream.Position;
            }

            // An empty run, as when the cursor rests on ',' or ']', gives an empty span that does
            // not parse, so the call returns false; a run such as "1-2" is taken whole and fails
            // too, since NumberStyles.Float allows only a leading sign.
            return double.TryParse(stream.Source.AsSpan(begin, stream.Position - begin), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out v);
        }

        private static bool Eat(char c, ref TextStream stream)
        {
            // Succeeds only when the next character not skipped is c, and consumes it; on failure
            // the skipped separators stay consumed, which TryParse never needs to undo because it
            // stops there.
            SkipWhiteSpace(ref stream);

            if (stream.Position < stream.Source.Length && stream.Source[stream.Position] == c)
            {
                ++stream.Position;

                return true;
            }

            return false;
        }

        private static void SkipWhiteSpace(ref TextStream stream)
        {
            // Anything other than digits, ',', '.', '-', '[' and ']' is skipped here, so spaces,
            // newlines and every other character count as separators between tokens.
            while (stream.Position < stream.Source.Length && !char.IsDigit(stream.Source[stream.Position]) && stream.Source[stream.Position] != ',' &&
                   stream.Source[stream.Position] != '.' && stream.Source[stream.Position] != '-' && stream.Source[stream.Position] != '[' && stream.Source[stream.Position] != ']')
            {
                ++stream.Position;
            }
        }
    }
}

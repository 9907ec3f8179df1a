/*
 * Defines small value types for camera projection and geometry: a fixed 3x4 double matrix, a
 * quaternion-to-matrix extension, an integer fraction with double conversions, and a four-corner
 * quad. The matrix can be built from twelve numbers, from a 2D array, or as the product of a 3x4
 * intrinsic and a 4x4 extrinsic matrix, and it compares by value. The fraction turns a double into
 * numerator/denominator by repeatedly taking reciprocals of the fractional part. The quad answers
 * ray hits by splitting itself into two triangles that share the Corner0–Corner2 diagonal.
 */
using System;
using System.Text.Json;
using UnityEngine;
using System.Runtime.CompilerServices;
namespace Brilemex
{
        /// <summary>
        ///     Represents a projection matrix for a 3D scene, derived from extrinsics and camera intrinsic matrices.
        /// </summary>
		public readonly struct Matrix3x42 : IEquatable<Matrix3x42>
        {
            /// <summary>
            /// Each field mRC holds row R, column C; the struct is readonly, so the twelve values
            /// are fixed once constructed.
            /// </summary>
            private readonly double m00;
            private readonly double m01;
            private readonly double m02;
            private readonly double m03;
            private readonly double m10;
            private readonly double m11;
            private readonly double m12;
            private readonly double m13;
            private readonly double m20;
            private readonly double m21;
            private readonly double m22;
            private readonly double m23;

            /// <summary>
            /// Both other constructors chain here with named arguments, so each value lands by
            /// name, not position. The intrinsic/extrinsic one sets entry (i, j) to row i of
            /// Intrinsic dotted with column j of Extrinsics, i.e. Intrinsic × Extrinsics, a 3x4 by
            /// 4x4 product that stays 3x4. The array one reads only indices [0..2, 0..3]: a smaller
            /// array throws IndexOutOfRangeException, and extra rows or columns are ignored.
            /// </summary>
            public Matrix3x42(
                double m00, double m01, double m02, double m03,
                double m10, double m11, double m12, double m13,
                double m20, double m21, double m22, double m23
            )
            {
                this.m00 = m00;
                this.m01 = m01;
                this.m02 = m02;
                this.m03 = m03;
                this.m10 = m10;
                this.m11 = m11;
                this.m12 = m12;
                this.m13 = m13;
                this.m20 = m20;
                this.m21 = m21;
                this.m22 = m22;
                this.m23 = m23;
            }

            /// <summary>
            ///     Initializes a new instance of the projection matrix by multiplying intrinsic and extrinsic matrices.
            /// </summary>
            /// <param name="Intrinsic">Camera Intrinsic Matrix (3 x 4).</param>
            /// <param name="Extrinsics">Camera Extrinsic Matrix (4 x 4).</param>
            /// <remarks>
            /// <paramref name="Intrinsic" /> and <paramref name="Extrinsics" /> are multiplied in row-major order.
            /// </remarks>
            public Matrix3x42(Matrix3x4 Intrinsic, CameraExtrinsics Extrinsics) : this(
                m00: Intrinsic[0, 0] * Extrinsics[0, 0] + Intrinsic[0, 1] * Extrinsics[1, 0] + Intrinsic[0, 2] * Extrinsics[2, 0] + Intrinsic[0, 3] * Extrinsics[3, 0],
                m01: Intrinsic[0, 0] * Extrinsics[0, 1] + Intrinsic[0, 1] * Extrinsics[1, 1] + Intrinsic[0, 2] * Extrinsics[2, 1] + Intrinsic[0, 3] * Extrinsics[3, 1],
                m02: Intrinsic[0, 0] * Extrinsics[0, 2] + Intrinsic[0, 1] * Extrinsics[1, 2] + Intrinsic[0, 2] * Extrinsics[2, 2] + Intrinsic[0, 3] * Extrinsics[3, 2],
                m03: Intrinsic[0, 0] * Extrinsics[0, 3] + Intrinsic[0, 1] * Extrinsics[1, 3] + Intrinsic[0, 2] * Extrinsics[2, 3] + Intrinsic[0, 3] * Extrinsics[3, 3],

                m10: Intrinsic[1, 0] * Extrinsics[0, 0] + Intrinsic[1, 1] * Extrinsics[1, 0] + Intrinsic[1, 2] * Extrinsics[2, 0] + Intrinsic[1, 3] * Extrinsics[3, 0],
                m11: Intrinsic[1, 0] * Extrinsics[0, 1] + Intrinsic[1, 1] * Extrinsics[1, 1] + Intrinsic[1, 2] * Extrinsics[2, 1] + Intrinsic[1, 3] * Extrinsics[3, 1],
                m12: Intrinsic[1, 0] * Extrinsics[0, 2] + Intrinsic[1, 1] * Extrinsics[1, 2] + Intrinsic[1, 2] * Extrinsics[2, 2] + Intrinsic[1, 3] * Extrinsics[3, 2],
                m13: Intrinsic[1, 0] * Extrinsics[0, 3] + Intrinsic[1, 1] * Extrinsics[1, 3] + Intrinsic[1, 2] * Extrinsics[2, 3] + Intrinsic[1, 3] * Extrinsics[3, 3],


                m20: Intrinsic[2, 0] * Extrinsics[0, 0] + Intrinsic[2, 1] * Extrinsics[1, 0] + Intrinsic[2, 2] * Extrinsics[2, 0] + Intrinsic[2, 3] * Extrinsics[3, 0],
                m21: Intrinsic[2, 0] * Extrinsics[0, 1] + Intrinsic[2, 1] * Extrinsics[1, 1] + Intrinsic[2, 2] * Extrinsics[2, 1] + Intrinsic[2, 3] * Extrinsics[3, 1],
                m22: Intrinsic[2, 0] * Extrinsics[0, 2] + Intrinsic[2, 1] * Extrinsics[1, 2] + Intrinsic[2, 2] * Extrinsics[2, 2] + Intrinsic[2, 3] * Extrinsics[3, 2],
                m23: Intrinsic[2, 0] * Extrinsics[0, 3] + Intrinsic[2, 1] * Extrinsics[1, 3] + Intrinsic[2, 2] * Extrinsics[2, 3] + Intrinsic[2, 3] * Extrinsics[3, 3]
            )
            {
            }
            /// <summary>
            /// Initializes the matrix from a 2D array with values stored in row-major order.
            /// </summary>
            public Matrix3x42(double[,] values) : this(
                m00: values[0, 0],
                m01: values[0, 1],
                m02: values[0, 2],
                m03: values[0, 3],
                m10: values[1, 0],
                m11: values[1, 1],
                m12: values[1, 2],
                m13: values[1, 3],
                m20: values[2, 0],
                m21: values[2, 1],
                m22: values[2, 2],
                m23: values[2, 3]
            )
            {
            }
            /// <summary>
            /// Rows and Columns are constants, so ElementCount is always 3 × 4 = 12.
            /// </summary>
            public int Columns => 4;
            public int ElementCount => Rows * Columns;
            public double Element00 => m00;
            public double Element01 => m01;
            public double Element02 => m02;
            public double Element03 => m03;
            public double Element10 => m10;
            public double Element11 => m11;
            public double Element12 => m12;
            public double Element13 => m13;
            public double Element20 => m20;
            public double Element21 => m21;
            public double Element22 => m22;
            public double Element23 => m23;
            public int Rows => 3;
            /// <summary>
            /// Retrieves an element of the matrix.
            /// </summary>
            public double this[int row, int column]
            {
                get
                {
                    // The row is matched before the column, so [3, 0] and [3, 9] both throw for
                    // row, while [1, 4] throws for column; the exception carries the offending
                    // value.
                    return row switch
                    {
                        0 => column switch
                        {
                            0 => m00,
                            1 => m01,
                            2 => m02,
                            3 => m03,
                            _ => throw new ArgumentOutOfRangeException(nameof(column), column, null)
                        },
                        1 => column switch
                        {
                            0 => m10,
                            1 => m11,
                            2 => m12,
                            3 => m13,
                            _ => throw new ArgumentOutOfRangeException(nameof(column), column, null)
                        },
                        2 => column switch
                        {
                            0 => m20,
                            1 => m21,
                            2 => m22,
                            3 => m23,
                            _ => throw new ArgumentOutOfRangeException(nameof(column), column, null)
                        },
                        _ => throw new ArgumentOutOfRangeException(nameof(row), row, null)
                    };
                }
            }

            /// <summary>
            /// Converts the matrix into a string representation with values stored as a row-major order.
            /// </summary>
            /// <returns>string form of this matrix</returns>
            public override string ToString() =>
                $"{{{{{m00}, {m01}, {m02}, {m03}}}, " +
                $"{{{m10}, {m11}, {m12}, {m13}}}, " +
                $"{{{m20}, {m21}, {m22}, {m23}}}}}";

            /// <summary>
            /// Elements are compared with double.Equals rather than ==, so a matrix holding NaN
            /// still equals a copy of itself.
            /// </summary>
            public bool Equals(Matrix3x42 other) =>
                m00.Equals(other.m00) && m01.Equals(other.m01) && m02.Equals(other.m02) && m03.Equals(other.m03) &&
                m10.Equals(other.m10) && m11.Equals(other.m11) && m12.Equals(other.m12) && m13.Equals(other.m13) &&
                m20.Equals(other.m20) && m21.Equals(other.m21) && m22.Equals(other.m22) && m23.Equals(other.m23);

            public override bool Equals(object obj) => obj is Matrix3x42 other && Equals(other);

            public override int GetHashCode()
            {
                // Hashes the same twelve elements, in the same order, that Equals compares.
                var hash = new HashCode();
                hash.Add(m00);
                hash.Add(m01);
                hash.Add(m02);
                hash.Add(m03);
                hash.Add(m10);
                hash.Add(m11);
                hash.Add(m12);
                hash.Add(m13);
                hash.Add(m20);
                hash.Add(m21);
                hash.Add(m22);
                hash.Add(m23);
                return hash.ToHashCode();
            }

            /// <summary>
            /// Both operators go through Equals(Matrix3x42), so they share its NaN handling.
            /// </summary>
            public static bool operator ==(Matrix3x42 left, Matrix3x42 right) => left.Equals(right);

            public static bool operator !=(Matrix3x42 left, Matrix3x42 right) => !left.Equals(right);
        }


        public static class QuaternionExtensions
        {
            /// <summary>
            /// Applies the unit-quaternion rotation formula without normalizing q, so a non-unit
            /// quaternion gives a scaled, non-orthonormal matrix. Example: q = (0, 0, √½, √½), 90°
            /// about z, gives z2 = zw = 0.5 and rows (0, -1, 0), (1, 0, 0), (0, 0, 1), mapping the
            /// x axis onto y.
            /// </summary>
            public static Matrix4x4 ToMatrix(this Quaternion q)
            {
                // Each pairwise product is computed once and reused in two entries.
                float x2 = q.x * q.x, xy = q.x * q.y, xz = q.x * q.z, xw = q.x * q.w;
                float y2 = q.y * q.y, yz = q.y * q.z, yw = q.y * q.w;
                float z2 = q.z * q.z, zw = q.z * q.w;

                // Starts from an all-zero matrix, but every row is set below, so no default value
                // survives.
                Matrix4x4 matrix = default;
                matrix.SetRow(0, new Vector4(
                    1 - 2 * (y2 + z2),
                    2 * (xy - zw),
                    2 * (xz + yw),
                    0
                ));
                matrix.SetRow(1, new Vector4(
                    2 * (xy + zw),
                    1 - 2 * (x2 + z2),
                    2 * (yz - xw),
                    0
                ));
                matrix.SetRow(2, new Vector4(
                    2 * (xz - yw),
                    2 * (yz + xw),
                    1 - 2 * (x2 + y2),
                    0
                ));
                // The last row and column stay at the identity, so the result holds rotation with
                // no translation.
                matrix.SetRow(3, new Vector4(0, 0, 0, 1));

                return matrix;
            }
        }
        
        /// <summary>
        /// Numerator and denominator are kept exactly as given, with no reduction or sign
        /// normalization; a zero denominator encodes the special values.
        /// </summary>
        public readonly struct Fraction
        {
            private readonly int denominator;
            private readonly int numerator;

            /// <summary>
            /// Accepts any pair, including a zero denominator.
            /// </summary>
            public Fraction(int numerator, int denominator)
            {
                this.numerator = numerator;
                this.denominator = denominator;
            }

            #region Properties

            /// <summary>
            /// Converting these to double gives 0/0.0 = NaN and ±1/0.0 = ±infinity, the same values
            /// that produce them.
            /// </summary>
            public static Fraction NaN => nan;
            public static Fraction NegativeInfinity => negativeInfinity;
            public static Fraction PositiveInfinity => positiveInfinity;
            public int Denominator
            {
                get { return denominator; }
            }

            public int Numerator
            {
                get { return numerator; }
            }

            #endregion

            #region Static

            private static readonly Fraction
                nan = new(0, 0);

            private static readonly Fraction
                negativeInfinity = new(-1, 0);

            private static readonly Fraction
                positiveInfinity = new(1, 0);

            /// <summary>
            /// The numerator carries the sign, because scaled starts as the signed value while
            /// magnitude is positive, so -0.5 becomes -1/2. A whole input skips the loop: 2.0 gives
            /// factor 1 and 2/1.
            /// </summary>
            private static Fraction Approximate(
                double value)
            {
                var scaled = value;
                var magnitude = value < 0 ? value * -1 : value;
                double factor = 1;
                var fractional = magnitude - Math.Truncate(magnitude);

                // The iterator clause recomputes fractional after each body pass, and the 100-pass
                // cap stops inputs that never reach a near-whole remainder. Trace for 0.75:
                // fractional 0.75, so magnitude 1.333… and factor 1.333…; then fractional 0.333…,
                // magnitude 3 and factor 4; now the remainder is whole and the loop ends.
                for (var i = 0; !IsWhole(fractional) && i < 100; fractional = magnitude % 1, i++)
                {
                    magnitude = 1d / fractional;
                    // factor accumulates the product of all reciprocals taken and becomes the
                    // denominator; for 0.75 it ends at 4, and scaled = 0.75 × 4 = 3.
                    factor *= magnitude;
                }

                scaled *= factor;

                try
                {
                    // Convert.ToInt32 rounds to the nearest integer, so near-whole results such as
                    // 2.99995 become 3 and not 2.
                    return new Fraction(
                        Convert.ToInt32(scaled),
                        Convert.ToInt32(factor));
                }
                catch (OverflowException exception)
                {
                    // On overflow the exception is logged through Unity's Debug and the result
                    // falls back to a denominator of 1, built by casting scaled.
                    Debug.LogException(exception);
                    return new Fraction((int)scaled, 1);
                }
            }

            /// <summary>
            /// A value within 0.0001 of an integer counts as whole, which absorbs error from
            /// repeated reciprocals. Math.Abs is needed because % keeps the sign of the dividend.
            /// </summary>
            private static bool IsWhole(double value) => Math.Abs(value % 1) is < 0.0001 or > 0.9999;

            #endregion

		/// <summary>
		/// An integer i becomes i/1.
		/// </summary>
		public static explicit operator Fraction(int i) => new Fraction(i, 1);
		public static explicit operator float(Fraction r) => (float)(double)r;
		/// <summary>
		/// The division is done in double, so a zero denominator yields NaN or an infinity instead
		/// of throwing.
		/// </summary>
		public static explicit operator double(Fraction r) => r.Numerator / (double)r.Denominator;
            public static explicit operator Fraction(float value) => (Fraction)(double)value;
            /// <summary>
            /// Infinities and NaN are mapped to the zero-denominator constants before Approximate
            /// is reached, so converting them back to double returns the same special value.
            /// </summary>
            public static explicit operator Fraction(double value) => double.IsPositiveInfinity(value) ? PositiveInfinity : double.IsNegativeInfinity(value) ? NegativeInfinity : double.IsNaN(value) ? NaN : Approximate(value);
                /// <returns>a string that describes this instance</returns>
            public override string ToString() => $"{Numerator}/{Denominator}";
        }
        
        /// <summary>
        /// Corners are public mutable fields, and their order matters: Intersect splits the quad
        /// along the Corner0–Corner2 diagonal.
        /// </summary>
        public struct Quad
        {
            public Vector3 Corner0;
            public Vector3 Corner1;
            public Vector3 Corner2;
            public Vector3 Corner3;
            public Quad(Vector3 corner0, Vector3 corner1, Vector3 corner2, Vector3 corner3)
            {
        Corner0 = corner0;
        Corner1 = corner1;
        Corner2 = corner2;
        Corner3 = corner3;
            }

            /// <summary>
            /// Triangle (0, 1, 2) is tested first, and (0, 2, 3) only if it misses. hitDistance
            /// therefore comes from the first triangle that reports a hit, even if the other would
            /// be nearer on a non-planar quad. When both miss, it holds whatever the second call
            /// wrote.
            /// </summary>
            public bool Intersect(Ray ray, out float hitDistance)
            {
                if(!new Triangle(Corner0, Corner1, Corner2).Intersect(ray, out hitDistance))
					return new Triangle(Corner0, Corner2, Corner3).Intersect(ray, out hitDistance);
				
				return true;
				
            }            
            /// <summary>
            /// Retrieves a corner by its index.
            /// </summary>
		public Vector3 this[int i] {
			get {
				// Indices 0–3 map to the corners and anything else throws. The indexer is get-only
				// and Vector3 is a struct, so changing the returned value leaves the quad
				// unchanged.
				return i switch {
					0 => Corner0,
					1 => Corner1,
					2 => Corner2,
					3 => Corner3,
					_ => throw new ArgumentOutOfRangeException(nameof(i), i, null)
				};
			} 
		}

        }
}

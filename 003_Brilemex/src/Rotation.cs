/*
 * Holds an Euler-angle rotation as three floats tagged with an axis order, an angle unit and a
 * coordinate system, and converts it to and from Unity matrices and quaternions. ToMatrix and
 * FromMatrix share the per-order axis tables and parity sign, so FromMatrix inverts ToMatrix's
 * layout. Order changes go through a normalized quaternion, coordinate-system changes conjugate
 * the matrix with a signed permutation, and unit changes scale the three values. The arithmetic
 * operators work on raw components and carry over the Rotation operand's order, unit and system
 * without converting anything.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Brilemex {
	using Serialization;

	public struct Rotation {
		const int I = 0, J = 1, K = 2;

		public RotationOrder Order { get; set; }
		public CoordinateSystem System { get; set; }
		public RotationUnit Unit { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Z { get; set; }

		public Rotation(Vector3 vector, RotationOrder order = RotationOrder.XYZ, RotationUnit unit = RotationUnit.Degrees, CoordinateSystem system = CoordinateSystem.Unity) : this(vector.x, vector.y, vector.z, order, unit, system) {}
		public Rotation(float x, float y, float z, RotationOrder order = RotationOrder.XYZ, RotationUnit unit = RotationUnit.Degrees, CoordinateSystem system = CoordinateSystem.Unity) {
			this.X = x;
			this.Y = y;
			this.Z = z;
			this.Order = order;
			this.Unit = unit;
			this.System = system;
		}

		/// <summary>
		/// Component access by index (0 to X, 1 to Y, 2 to Z), used by FromMatrix and ToMatrix with
		/// the slots chosen by the axis tables; any other index throws ArgumentException.
		/// </summary>
		public float this[int index] {
			get {
				return index switch {
					0 => this.X,
					1 => this.Y,
					2 => this.Z,
					_ => throw new ArgumentException(null, nameof(index)),
				};
			}
			set {
				switch (index) {
					case 0: this.X = value; break;
					case 1: this.Y = value; break;
					case 2: this.Z = value; break;
					default: throw new ArgumentException(null, nameof(index));
				}
			}
		}

		/// <summary>
		/// Maps Channel0, Channel1 and Channel2 to X, Y and Z; other values throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private float this[ChannelKind axis] {
			get {
				return axis switch {
					ChannelKind.Channel0 => this.X,
					ChannelKind.Channel1 => this.Y,
					ChannelKind.Channel2 => this.Z,
					_ => throw new ArgumentOutOfRangeException(nameof(axis), axis, null),
				};
			}

			set {
				switch (axis) {
					case ChannelKind.Channel0: this.X = value; break;
					case ChannelKind.Channel1: this.Y = value; break;
					case ChannelKind.Channel2: this.Z = value; break;
					default: throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
				}
			}
		}

		/// <summary>
		/// Together with GetSecondAxis and GetThirdAxis this gives a permutation of 0, 1 and 2 for
		/// each order; XYZ yields (2, 0, 1), so its first slot is the Z component. Unknown orders
		/// throw.
		/// </summary>
		public static int GetFirstAxis(RotationOrder order) {
			return order switch {
				RotationOrder.XYZ => 2,
				RotationOrder.ZYX => 0,
				RotationOrder.YXZ => 1,
				RotationOrder.ZXY => 1,
				RotationOrder.YZX => 2,
				RotationOrder.XZY => 0,
				_ => throw new UnreachableCodeException(),
			};
		}

		public static int GetSecondAxis(RotationOrder order) {
			return order switch {
				RotationOrder.XYZ => 0,
				RotationOrder.ZYX => 1,
				RotationOrder.YXZ => 0,
				RotationOrder.ZXY => 2,
				RotationOrder.YZX => 1,
				RotationOrder.XZY => 2,
				_ => throw new UnreachableCodeException(),
			};
		}

		public static int GetThirdAxis(RotationOrder order) {
			return order switch {
				RotationOrder.XYZ => 1,
				RotationOrder.ZYX => 2,
				RotationOrder.YXZ => 2,
				RotationOrder.ZXY => 0,
				RotationOrder.YZX => 0,
				RotationOrder.XZY => 1,
				_ => throw new UnreachableCodeException(),
			};
		}

		/// <summary>
		/// The sign is the parity of the order's permutation: even permutations (XYZ, ZYX, ZXY)
		/// give 1 and odd ones (YXZ, XZY, YZX) give -1, which flips the angles so one formula
		/// serves both handednesses.
		/// </summary>
		public static int GetAxisSign(RotationOrder order) {
			return order switch {
				RotationOrder.XYZ => 1,
				RotationOrder.ZYX => 1,
				RotationOrder.YXZ => -1,
				RotationOrder.ZXY => 1,
				RotationOrder.XZY => -1,
				RotationOrder.YZX => -1,
				_ => throw new UnreachableCodeException(),
			};
		}

		/// <summary>
		/// The coordinate system is fixed to Unity here, and ToQuaternion does not read it.
		/// </summary>
		public static Quaternion QuaternionFromEuler(float euler0, float euler1, float euler2, RotationOrder order = RotationOrder.XYZ, RotationUnit unit = RotationUnit.Degrees) {
			return new Rotation(euler0, euler1, euler2, order, unit, CoordinateSystem.Unity).ToQuaternion();
		}

		public static (Rotation, Rotation) FromMatrix(Matrix4x4 mat_, RotationOrder order = RotationOrder.XYZ, RotationUnit unit = RotationUnit.Degrees, CoordinateSystem system = CoordinateSystem.Unity) {
			// ToMatrix returns its matrix transposed, so transposing here restores the layout the
			// index formulas below expect.
			var mat = mat_.transpose;

			var i = GetFirstAxis(order);
			int j = GetSecondAxis(order);
			int k = GetThirdAxis(order);
			var cycle = GetAxisSign(order);
			// With m[i,i] = cos(y)cos(z) and m[i,j] = cos(y)sin(z), this equals |cos(y)| of the
			// middle angle.
			var cbx = (float)HypotMath.Hypot(mat[i, i], mat[i, j]);

			// Both results start in radians because Atan2 returns radians; they are converted to
			// the requested unit at the end.
			var euler0 = new Rotation(Vector3.zero, order, RotationUnit.Radians, system);
			var euler1 = new Rotation(Vector3.zero, order, RotationUnit.Radians, system);

			// Above the threshold the matrix gives two distinct angle sets; euler1 negates the
			// Atan2 arguments, giving the alternate solution. For the identity matrix euler0 is
			// all zeros and each euler1 component is ±π, the same rotation.
			if (cbx > 3.75e-05) {
				euler0[i] = cycle * Mathf.Atan2(mat[j, k], mat[k, k]);
				euler0[j] = cycle * Mathf.Atan2(-mat[i, k], cbx);
				euler0[k] = cycle * Mathf.Atan2(mat[i, j], mat[i, i]);
				euler1[i] = cycle * Mathf.Atan2(-mat[j, k], -mat[k, k]);
				euler1[j] = cycle * Mathf.Atan2(-mat[i, k], -cbx);
				euler1[k] = cycle * Mathf.Atan2(-mat[i, j], -mat[i, i]);
			} else {
				// Near gimbal lock the first and third angles cannot be separated, so the third is
				// set to zero, its turn is folded into the first, and both results are identical.
				euler0[i] = cycle * Mathf.Atan2(-mat[k, j], mat[j, j]);
				euler0[j] = cycle * Mathf.Atan2(-mat[i, k], cbx);
				euler0[k] = 0;
				euler1 = euler0;
			}

			euler0 = euler0.ChangeUnit(unit);
			euler1 = euler1.ChangeUnit(unit);

			return (euler0, euler1);
		}

		public static Rotation FromQuaternion(Quaternion quaternion, RotationOrder order = RotationOrder.XYZ, RotationUnit unit = RotationUnit.Degrees, CoordinateSystem system = CoordinateSystem.Unity) {
			return FromComponents(quaternion.x, quaternion.y, quaternion.z, quaternion.w, order, unit, system);
		}

		public static Rotation FromComponents(float x, float y, float z, float w, RotationOrder order = RotationOrder.XYZ, RotationUnit unit = RotationUnit.Degrees, CoordinateSystem system = CoordinateSystem.Unity) {
			// Only the first of FromMatrix's two solutions is kept.
			return FromMatrix(QuaternionExtensions.ToMatrix(new Quaternion(x, y, z, w)), order, unit, system).Item1;
		}

		/// <summary>
		/// Components are added as raw numbers, so the vector must already be in this rotation's
		/// unit and order layout.
		/// </summary>
		public static Rotation operator +(Rotation r, Vector3 v) {
			return new Rotation(r.X + v.x, r.Y + v.y, r.Z + v.z, r.Order, r.Unit, r.System);
		}

		public static Rotation operator +(Vector3 v, Rotation r) {
			return r + v;
		}

		/// <summary>
		/// Float division by zero yields infinity or NaN components rather than an exception.
		/// </summary>
		public static Rotation operator /(Rotation r, float d) {
			return new Rotation(r.X / d, r.Y / d, r.Z / d, r.Order, r.Unit, r.System);
		}

		public static Rotation operator *(float s, Rotation r) {
			return r * s;
		}

		public static Rotation operator *(Rotation r, float s) {
			return new Rotation(r.X * s, r.Y * s, r.Z * s, r.Order, r.Unit, r.System);
		}

		public static Rotation operator -(Vector3 v, Rotation r) {
			return v + -r;
		}

		public static Rotation operator -(Rotation r, Vector3 v) {
			return r + -v;
		}

		public static Rotation operator -(Rotation r) {
			return new Rotation(-r.X, -r.Y, -r.Z, r.Order, r.Unit, r.System);
		}

		public static Rotation operator +(Rotation r) {
			return r;
		}

		/// <summary>
		/// An unchanged system returns this as-is; otherwise the result keeps the order and unit
		/// and takes FromMatrix's first solution.
		/// </summary>
		public Rotation ChangeCoordinateSystem(CoordinateSystem system_) {
			if (system_ == this.System) {
				return this;
			}

			var to = this.ToMatrix();
			// Builds P, a signed permutation: the row is the axis index in the target system, the
			// column the index in the source, and the entry the product of both axis signs.
			var from = Matrix4x4.zero;
			from[CoordinateSystemExtensions.GetFirstAxisIndex(system_), CoordinateSystemExtensions.GetFirstAxisIndex(this.System)] = (float)(CoordinateSystemExtensions.GetFirstAxisSign(this.System) * CoordinateSystemExtensions.GetFirstAxisSign(system_));
			from[CoordinateSystemExtensions.GetSecondAxisIndex(system_), CoordinateSystemExtensions.GetSecondAxisIndex(this.System)] = (float)(CoordinateSystemExtensions.GetSecondAxisSign(this.System) * CoordinateSystemExtensions.GetSecondAxisSign(system_));
			from[CoordinateSystemExtensions.GetThirdAxisIndex(system_), CoordinateSystemExtensions.GetThirdAxisIndex(this.System)] = (float)(CoordinateSystemExtensions.GetThirdAxisSign(this.System) * CoordinateSystemExtensions.GetThirdAxisSign(system_));
			// Keeps P a homogeneous 4x4 so the product stays a valid rotation matrix; P is
			// orthogonal, so its transpose is its inverse.
			from[3, 3] = 1;

			// A' = P * A * P'
			var res = FromMatrix(from * to * from.transpose, this.Order, this.Unit, system_);
			return res.Item1;
		}

		public Rotation ChangeOrder(RotationOrder order) {
			if (this.Order != order) {
				// The angles are re-derived for the new order from the quaternion, normalized
				// first; unit and system are kept.
				return FromQuaternion(
					this.ToQuaternion().normalized,
					order,
					this.Unit,
					this.System
				);
			}
			return this;
		}

		/// <summary>
		/// Scales all three values, e.g. 180 degrees becomes π radians; a matching unit or any
		/// other combination returns this unchanged.
		/// </summary>
		public Rotation ChangeUnit(RotationUnit unit) {
			return this.Unit switch {
				RotationUnit.Degrees when unit == RotationUnit.Radians
					=> new Rotation(this.X * Mathf.Deg2Rad, this.Y * Mathf.Deg2Rad, this.Z * Mathf.Deg2Rad, this.Order, unit, this.System),
				RotationUnit.Radians when unit == RotationUnit.Degrees
					=> new Rotation(this.X * Mathf.Rad2Deg, this.Y * Mathf.Rad2Deg, this.Z * Mathf.Rad2Deg, this.Order, unit, this.System),
				_ => this
			};
		}

        public Matrix4x4 ToMatrix() {
			// Factor that brings the stored angles to radians before Sin and Cos.
			var unit = this.Unit switch {
				RotationUnit.Degrees => Mathf.Deg2Rad,
				RotationUnit.Radians => 1,
				_ => throw new UnreachableCodeException()
			};
			var i = GetFirstAxis(this.Order);
			var j = GetSecondAxis(this.Order);
			var k = GetThirdAxis(this.Order);
			var cycle = GetAxisSign(this.Order);
			// Angles are placed into the order's i, j and k slots and multiplied by the parity
			// sign before the trigonometry.
			var ekx = cycle * this[i] * unit;
			var eky = cycle * this[j] * unit;
			var ekz = cycle * this[k] * unit;

			var cx = Mathf.Cos(ekx);
			var cy = Mathf.Cos(eky);
			var cz = Mathf.Cos(ekz);
			var sx = Mathf.Sin(ekx);
			var sy = Mathf.Sin(eky);
			var sz = Mathf.Sin(ekz);

			var cxcz = cx * cz;
			var cxsz = cx * sz;
			var sxcz = sx * cz;
			var sxsz = sx * sz;

			// Rows and columns i, j and k receive the rotation; m[3,3] = 1 makes it homogeneous
			// with no translation.
			var m = new Matrix4x4();
			m[i, i] = cy * cz;
			m[j, i] = sy * sxcz - cxsz;
			m[k, i] = sy * cxcz + sxsz;

			m[i, j] = cy * sz;
			m[j, j] = sy * sxsz + cxcz;
			m[k, j] = sy * cxsz - sxcz;

			m[i, k] = -sy;
			m[j, k] = cy * sx;
			m[k, k] = cy * cx;

			m[3, 3] = 1;
			// For XYZ with (0, 0, 90) degrees, i = 2, so ekx = π/2 and the others are zero; after
			// the transpose m[1,0] = 1 and m[0,1] = -1, the usual 90° turn about Z.
			return m.transpose;
		}

		public Quaternion ToQuaternion() {
			var unit = this.Unit switch {
				RotationUnit.Degrees => Mathf.Deg2Rad,
				RotationUnit.Radians => 1,
				_ => throw new UnreachableCodeException()
			};
			// Quaternions use half angles; X, Y and Z are read directly, not through the axis
			// permutation, and each order has its own sign pattern below.
			var cx = Mathf.Cos(this.X * unit / 2);
			var cy = Mathf.Cos(this.Y * unit / 2);
			var cz = Mathf.Cos(this.Z * unit / 2);
			var sx = Mathf.Sin(this.X * unit / 2);
			var sy = Mathf.Sin(this.Y * unit / 2);
			var sz = Mathf.Sin(this.Z * unit / 2);

			// An order outside these six throws UnreachableCodeException.
			return this.Order switch {
				RotationOrder.YZX => new Quaternion() {
					x = sx * cy * cz + cx * sy * sz,
					y = cx * sy * cz - sx * cy * sz,
					z = cx * cy * sz + sx * sy * cz,
					w = cx * cy * cz - sx * sy * sz
				},
				RotationOrder.XYZ => new Quaternion() {
					x = sx * cy * cz + cx * sy * sz,
					y = cx * sy * cz - sx * cy * sz,
					z = cx * cy * sz - sx * sy * cz,
					w = cx * cy * cz + sx * sy * sz
				},
				RotationOrder.YXZ => new Quaternion() {
					x = sx * cy * cz - cx * sy * sz,
					y = cx * sy * cz + sx * cy * sz,
					z = cx * cy * sz + sx * sy * cz,
					w = cx * cy * cz - sx * sy * sz
				},
				RotationOrder.ZYX => new Quaternion() {
					x = sx * cy * cz - cx * sy * sz,
					y = cx * sy * cz + sx * cy * sz,
					z = cx * cy * sz - sx * sy * cz,
					w = cx * cy * cz + sx * sy * sz
				},
				RotationOrder.XZY => new Quaternion() {
					x = sx * cy * cz + cx * sy * sz,
					y = cx * sy * cz + sx * cy * sz,
					z = cx * cy * sz - sx * sy * cz,
					w = cx * cy * cz - sx * sy * sz
				},
				RotationOrder.ZXY => new Quaternion() {
					x = sx * cy * cz - cx * sy * sz,
					y = cx * sy * cz - sx * cy * sz,
					z = cx * cy * sz + sx * sy * cz,
					w = cx * cy * cz + sx * sy * sz
				},
				_ => throw new UnreachableCodeException()
			};
		}

		/// <summary>
		/// Formats like a constructor call with f suffixes; the numbers follow the current culture,
		/// so the decimal separator can vary.
		/// </summary>
		public override string ToString() {
			return $"({this.X}f, {this.Y}f, {this.Z}f, {nameof(RotationOrder)}.{Order}, {nameof(RotationUnit)}.{Unit}, {nameof(CoordinateSystem)}.{System})";
		}

		public Vector3 ToVector3() {
			return new Vector3(this.X, this.Y, this.Z);
		}

		/// <summary>
		/// Copies all six fields into the serialization form; FromEulerRotation reverses it field
		/// by field.
		/// </summary>
		public Serialization.EulerRotation ToEulerRotation() {
			return new Serialization.EulerRotation() {
				X = this.X,
				Y = this.Y,
				Z = this.Z,
				Order = this.Order,
				System = this.System,
				Unit = this.Unit
			};
		}

		/// <summary>
		/// Starts from a default struct and sets every field through the property setters, so
		/// nothing is converted or checked.
		/// </summary>
		public static Rotation FromEulerRotation(Serialization.EulerRotation serialized) {
			return new Rotation() {
				X = serialized.X,
				Y = serialized.Y,
				Z = serialized.Z,
				Order = serialized.Order,
				System = serialized.System,
				Unit = serialized.Unit
			};
		}
	}
}

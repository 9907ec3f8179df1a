/*
 * Holds a three-component position along with the unit and coordinate frame its numbers are in, as
 * a mutable value type. Arithmetic operators scale or negate the components and carry the unit and
 * frame through unchanged. ConvertUnit rescales between meters and centimeters.
 * ChangeCoordinateSystem reorders and flips components using axis indices and signs from
 * CoordinateSystemExtensions for both frames. ToVector3Converted runs both steps, unit first, and
 * returns the bare numbers as a Unity Vector3.
 */
using Brilemex.Serialization;
using System;
using UnityEngine;


namespace Brilemex
{
	/// <summary>
	/// As a struct, each assignment or argument pass copies the value, so setting a property on a
	/// copy leaves the original unchanged.
	/// </summary>
	public struct PositionVector
	{
		private CoordinateSystem coordinateFrame;
		private PositionUnit unit;

		private float x;

		private float y;

		private float z;

		/// <summary>
		/// When unit and system are omitted, the vector is labeled meters in the Unity frame.
		/// </summary>
		public PositionVector(float x, float y, float z, PositionUnit unit = PositionUnit.Meter, CoordinateSystem system = CoordinateSystem.Unity)
		{
			// A struct constructor must assign every field before it can call its own property
			// setters, so each field is zeroed first and then set through the properties.
			this.x = default;
			this.y = default;
			this.z = default;
			this.unit = default;
			coordinateFrame = default;
			X = x;
			Y = y;
			Z = z;
			Unit = unit;
			CoordinateFrame = system;
		}
		public PositionVector(Vector3 position, PositionUnit unit = PositionUnit.Meter, CoordinateSystem system = CoordinateSystem.Unity) : this(position.x, position.y, position.z, unit, system)
		{
		}
		public CoordinateSystem CoordinateFrame
		{
			readonly get
			{
				return coordinateFrame;
			}
			set
			{
				coordinateFrame = value;
			}
		}

		public PositionUnit Unit
		{
			readonly get
			{
				return unit;
			}
			set
			{
				unit = value;
			}
		}

		public float X
		{
			readonly get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		public float Y
		{
			readonly get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		public float Z
		{
			readonly get
			{
				return z;
			}
			set
			{
				z = value;
			}
		}
		/// <summary>
		/// Index 0, 1 and 2 map to X, Y and Z; any other index, such as 3 or -1, throws
		/// ArgumentOutOfRangeException on both read and write.
		/// </summary>
		public float this[int index]
		{
			get
			{
				float result = default;
				switch (index)
				{
					case 0:
						{
							result = X;
							break;
						}

					case 1:
						{
							result = Y;
							break;
						}

					case 2:
						{
							result = Z;
							break;
						}

					default:
						{
							throw new ArgumentOutOfRangeException(nameof(index), index, null);
						}
				}

				return result;
			}
			set
			{
				switch (index)
				{
					case 0:
						{
							X = value;
							break;
						}

					case 1:
						{
							Y = value;
							break;
						}

					case 2:
						{
							Z = value;
							break;
						}

					default:
						{
							throw new ArgumentOutOfRangeException(nameof(index), index, null);
						}
				}
			}
		}

		/// <summary>
		/// Same mapping keyed by ChannelKind, where Channel0 to Channel2 select X to Z and any
		/// other value throws.
		/// </summary>
		private float this[ChannelKind axis]
		{
			get
			{
				float result = default;
				switch (axis)
				{

					case ChannelKind.Channel0:
						{
							result = X;
							break;
						}

					case ChannelKind.Channel1:
						{
							result = Y;
							break;
						}

					case ChannelKind.Channel2:
						{
							result = Z;
							break;
						}

					default:
						{
							throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
						}
				}

				return result;
			}
			set
			{
				switch (axis)
				{

					case ChannelKind.Channel0:
						{
							X = value;
							break;
						}

					case ChannelKind.Channel1:
						{
							Y = value;
							break;
						}

					case ChannelKind.Channel2:
						{
							Z = value;
							break;
						}

					default:
						{
							throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
						}
				}
			}
		}

		/// <summary>
		/// Uses float division, so dividing by zero gives infinities or NaN rather than an
		/// exception.
		/// </summary>
		public static PositionVector operator /(PositionVector p, float d)
		{
			return new PositionVector(p.X / d, p.Y / d, p.Z / d, p.Unit, p.CoordinateFrame);
		}

		public static PositionVector operator *(float s, PositionVector p)
		{
			return p * s;
		}

		public static PositionVector operator *(PositionVector p, float s)
		{
			return new PositionVector(p.X * s, p.Y * s, p.Z * s, p.Unit, p.CoordinateFrame);
		}

		public static PositionVector operator -(PositionVector p)
		{
			return new PositionVector(-p.X, -p.Y, -p.Z, p.Unit, p.CoordinateFrame);
		}

		public static PositionVector operator +(PositionVector p)
		{
			return p;
		}

		/// <summary>
		/// Only meter-to-centimeter and centimeter-to-meter are converted; the same unit or any
		/// other pair returns this vector unchanged, still labeled with its current unit.
		/// </summary>
		public PositionVector ConvertUnit(PositionUnit targetUnit)
		{
			switch (Unit)
			{
				case PositionUnit.Meter:
					{
						if (targetUnit == PositionUnit.Centimeter)
						{
							// Meter to Centimeter multiplies by 100, so 1.5 becomes 150; the
							// reverse branch below multiplies by 0.01.
							return new PositionVector(X * 100f, Y * 100f, Z * 100f, targetUnit, CoordinateFrame);
						}
						break;
					}

				case PositionUnit.Centimeter:
					{
						if (targetUnit == PositionUnit.Meter)
						{
							return new PositionVector(X * 0.01f, Y * 0.01f, Z * 0.01f, targetUnit, CoordinateFrame);
						}
						break;
					}
			}

			return this;
		}

		/// <summary>
		/// Starts from a default vector and fills it through the index setter. For each axis, the
		/// component at the source frame's axis index is multiplied by the source sign and the
		/// target sign, then stored at the target frame's index. With signs +1 and -1 a component
		/// of 2 becomes -2, and with equal signs it is unchanged. The unit is carried over and the
		/// frame is set to the target.
		/// </summary>
		public PositionVector ChangeCoordinateSystem(CoordinateSystem targetSystem)
		{
			return new PositionVector
			{
				[CoordinateSystemExtensions.GetFirstAxisIndex(targetSystem)] = (this[CoordinateSystemExtensions.GetFirstAxisIndex(CoordinateFrame)] * CoordinateSystemExtensions.GetFirstAxisSign(CoordinateFrame) * CoordinateSystemExtensions.GetFirstAxisSign(targetSystem)),
				[CoordinateSystemExtensions.GetSecondAxisIndex(targetSystem)] = (this[CoordinateSystemExtensions.GetSecondAxisIndex(CoordinateFrame)] * CoordinateSystemExtensions.GetSecondAxisSign(CoordinateFrame) * CoordinateSystemExtensions.GetSecondAxisSign(targetSystem)),
				[CoordinateSystemExtensions.GetThirdAxisIndex(targetSystem)] = (this[CoordinateSystemExtensions.GetThirdAxisIndex(CoordinateFrame)] * CoordinateSystemExtensions.GetThirdAxisSign(CoordinateFrame) * CoordinateSystemExtensions.GetThirdAxisSign(targetSystem)),
				Unit = Unit,
				CoordinateFrame = targetSystem
			};
		}

		public override string ToString()
		{
			// Output reads like a constructor call, for example "(1f, 2f, 3f,
			// PositionUnit.Meter, CoordinateSystem.Unity)" depending on the
			// enum's formatting.
			return string.Format("({0}f, {1}f, {2}f, {3}.{4}, {5}.{6})", X, Y, Z, "PositionUnit", Unit, "CoordinateSystem", CoordinateFrame);
		}

		/// <summary>
		/// Rescales first, then remaps axes; the returned Vector3 drops the unit and frame labels.
		/// </summary>
		public Vector3 ToVector3Converted(PositionUnit targetUnit, CoordinateSystem targetSystem)
		{
			PositionVector converted = ConvertUnit(targetUnit);
			converted = converted.ChangeCoordinateSystem(targetSystem);
			return converted.ToVector3();
		}

		/// <summary>
		/// Copies the components as they are, with no unit or frame conversion.
		/// </summary>
		public Vector3 ToVector3()
		{
			return new Vector3(X, Y, Z);
		}
	}
}

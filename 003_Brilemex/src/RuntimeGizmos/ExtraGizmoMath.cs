/*
 * Small math helpers and data holders for runtime gizmos. ExtMathf and ExtVector3 give
 * zero-guarded division, squaring and dot- or cross-product direction tests. AxisInfo keeps an
 * origin with three rotated axis directions and computes axis end points, AxisVectors keeps point
 * lists per axis plus a combined list, and both are indexed by Axis.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RuntimeGizmos
{
	public static class ExtMathf
	{
		/// <summary>
		/// Only an exactly zero divider is caught and gives 0 instead of infinity or NaN: 5 / 0
		/// returns 0.
		/// </summary>
		public static float SafeDivide(float value, float divider)
		{
			if (divider == 0)
			{
				return 0;
			}

			return value / divider;
		}

		public static float Squared(this float value)
		{
			return value * value;
		}
	}

	public static class ExtVector3
	{
		public static Vector3 Abs(this Vector3 vector)
		{
			return new Vector3(Mathf.Abs(vector.x), Mathf.Abs(vector.y), Mathf.Abs(vector.z));
		}

		/// <summary>
		/// A positive dot product means the vectors are less than 90 degrees apart; perpendicular
		/// or opposite vectors give false.
		/// </summary>
		public static bool IsInDirection(Vector3 direction, Vector3 otherDirection)
		{
			return Vector3.Dot(direction, otherDirection) > 0f;
		}

		/// <summary>
		/// The cross product's squared length grows with both input lengths, so the test is not
		/// scale-free; opposite directions and zero vectors also count as parallel.
		/// </summary>
		public static bool IsParallel(Vector3 direction, Vector3 otherDirection, float precision = 0.0001F)
		{
			return Vector3.Cross(direction, otherDirection).sqrMagnitude < precision;
		}

		/// <summary>
		/// Gives the length of vector's projection on direction; direction is a struct copy, so
		/// normalizing it does not touch the caller's value, and without normalizing the result is
		/// scaled by direction's length.
		/// </summary>
		public static float MagnitudeInDirection(Vector3 vector, Vector3 direction, bool normalizeParameters = true)
		{
			if (normalizeParameters)
			{
				direction.Normalize();
			}

			return Vector3.Dot(vector, direction);
		}
	}

	public struct AxisInfo
	{
		public Vector3 origin;
		public Vector3 xDirection;
		public Vector3 yDirection;
		public Vector3 zDirection;

		public Vector3 GetAxisEnd(Vector3 direction, float size)
		{
			return origin + direction * size;
		}

		public Vector3 GetXAxisEnd(float size)
		{
			return origin + xDirection * size;
		}

		public Vector3 GetYAxisEnd(float size)
		{
			return origin + yDirection * size;
		}

		public Vector3 GetZAxisEnd(float size)
		{
			return origin + zDirection * size;
		}

		public void Set(Vector3 origin, Quaternion rotation)
		{
			// Rotating the world basis vectors yields the gizmo's unit axes in world space.
			xDirection = rotation * Vector3.right;
			yDirection = rotation * Vector3.up;
			zDirection = rotation * Vector3.forward;
			this.origin = origin;
		}

		/// <summary>
		/// Any other axis value yields the zero vector rather than an error.
		/// </summary>
		public Vector3 this[Axis axis] =>
			axis switch
			{
				Axis.X => xDirection,
				Axis.Y => yDirection,
				Axis.Z => zDirection,
				_ => Vector3.zero
			};
	}

	public class AxisVectors
	{
		public List<Vector3> all = new List<Vector3>();
		public List<Vector3> x = new List<Vector3>();
		public List<Vector3> y = new List<Vector3>();
		public List<Vector3> z = new List<Vector3>();

		/// <summary>
		/// Each list is appended separately, so all grows only from the other's all list, not from
		/// its x, y and z.
		/// </summary>
		public void Add(AxisVectors axisVectors)
		{
			x.AddRange(axisVectors.x);
			y.AddRange(axisVectors.y);
			z.AddRange(axisVectors.z);
			all.AddRange(axisVectors.all);
		}

		public void Clear()
		{
			x.Clear();
			y.Clear();
			z.Clear();
			all.Clear();
		}

		/// <summary>
		/// Axis.Any selects the combined list; any other unlisted value throws.
		/// </summary>
		public List<Vector3> this[Axis axis] =>
			axis switch
			{
				Axis.X => x,
				Axis.Y => y,
				Axis.Z => z,
				Axis.Any => all,
				_ => throw new System.ArgumentOutOfRangeException(nameof(axis), axis, null)
			};
	}

	public struct IntersectPoints
	{
		public Vector3 first;
		public Vector3 second;

		public IntersectPoints(Vector3 first, Vector3 second)
		{
			this.first = first;
			this.second = second;
		}
	}
}

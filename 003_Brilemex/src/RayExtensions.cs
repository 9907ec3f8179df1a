using UnityEngine;

namespace Brilemex
{
	public static class RayExtensions
	{
		/// <summary>
		/// Returns the position on the line of this ray that is the closest to <paramref name="point"/>.
		/// </summary>
		public static Vector3 ProjectOntoRay(this Ray ray, Vector3 point)
		{
			// A near-zero direction cannot define a line, so the origin is returned.
			if (ray.direction.sqrMagnitude < 1E-06f) return ray.origin;
			return ray.origin + Vector3.Project (point - ray.origin, ray.direction);
		}

		/// <summary>
		/// Returns the position on the line of this ray that is the closest to <paramref name="otherRay"/>.
		/// </summary>
		public static Vector3 ClosestPointToRay(this Ray ray, Ray otherRay)
		{
			var isOtherRayInvalid = otherRay.direction.sqrMagnitude < 1E-06f;
			if (ray.direction.sqrMagnitude < 1E-06f) 
				return ray.origin;

			if (isOtherRayInvalid)
				return ray.ProjectOntoRay (otherRay.origin);

			// The cross product is perpendicular to both directions; when it is near zero the rays
			// are parallel and every point is equally close, so the origin is returned.
			Vector3 perpendicular = Vector3.Cross (otherRay.direction, ray.direction);
			if (perpendicular.sqrMagnitude < 1E-06f) 
				return ray.origin;

			Vector3 perpendicularDirection = perpendicular;
			// This normal lies in the plane spanned by this ray and the common perpendicular, so
			// the plane contains this ray and crosses the other ray at its closest point.
			var normal = Vector3.Cross(ray.direction, perpendicularDirection);
			var p = new Plane(normal, ray.origin);
			// Raycast fails when the crossing lies behind the other ray's origin; the origin is
			// then projected instead.
			if (p.Raycast(otherRay, out var distance))
			{
				var intersection = otherRay.GetPoint(distance);
				return ray.ProjectOntoRay(intersection);
			}
			else
			{
				return ray.ProjectOntoRay(otherRay.origin);
			}
		}

		/// <summary> Returns the distance of the provided <paramref name="point"/> from the closet position on the ray.  </summary>
		public static float DistanceToPoint(this Ray ray, Vector3 point)
		=> Vector3.Distance(point, ray.ProjectOntoRay(point));

		/// <summary> Returns the distance of the specified <paramref name="otherRay"/> from this ray. </summary>
		public static float DistanceBetweenRays(this Ray ray, Ray otherRay)
		{
			Vector3 lineToLineDirection = ray.direction;
			Vector3 otherLineToLineDirection = otherRay.direction;
		
			Vector3 crossProduct = Vector3.Cross(lineToLineDirection, otherLineToLineDirection);

			// If the cross product is close to zero, the lines are parallel.
			if (crossProduct.sqrMagnitude < 0.0001f)
			{
				// For parallel lines the cross product with the direction gives the separation,
				// exact only when the direction is unit length.
				float distance = Vector3.Cross(otherRay.origin - ray.origin, lineToLineDirection).magnitude;
				return distance;
			}
			// Projects the origin offset onto the common perpendicular; the magnitude division
			// normalizes it.
			var numerator = Mathf.Abs(Vector3.Dot(otherRay.origin - ray.origin, crossProduct));
			var denominator = crossProduct.magnitude;
			var shortestDistance = numerator / denominator;

			return shortestDistance;
		}
	}
}

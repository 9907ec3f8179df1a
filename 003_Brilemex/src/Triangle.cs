using UnityEngine;

namespace Brilemex;

public struct Triangle
{
	public Vector3 Vertex0;
	public Vector3 Vertex1;
	public Vector3 Vertex2;

	public Triangle(Vector3 a, Vector3 b, Vector3 c)
	{
		Vertex0 = a;
		Vertex1 = b;
		Vertex2 = c;
	}

	/// Intersection test courtesy of Moller and Trumbore.
	public bool Intersect(Ray ray, out float distance)
	{
		distance = 0;
		Vector3 edge1 = Vertex1 - Vertex0;
		Vector3 edge2 = Vertex2 - Vertex0;
		Vector3 rayVecXe2 = Vector3.Cross(ray.direction, edge2);
		float det = Vector3.Dot(edge1, rayVecXe2);

		// A determinant near zero means the ray runs parallel to the triangle's plane, and
		// dividing by it would blow up.
		if (det is > -0.000001f and < 0.000001f)
			return false; // This ray is parallel to this triangle.

		float invDet = 1.0f / det;
		var s = ray.origin - Vertex0;
		float u = Vector3.Dot(s, rayVecXe2) * invDet;

		// u and v are barycentric weights; the hit lies inside only when both are at least 0 and
		// their sum is at most 1.
		if (u is < 0.0f or > 1.0f)
			return false;

		var sXe1 = Vector3.Cross(s, edge1);
		float v = Vector3.Dot(ray.direction, sXe1) * invDet;

		if (v < 0.0f || u + v > 1.0f)
			return false;

		// At this stage we can compute t to find out where the intersection point is on the line.
		float g = Vector3.Dot(edge2, sXe1) * invDet;

		// Only hits in front of the origin count; the 1e-6 margin stops a ray that starts on the
		// triangle from hitting it again.
		if (g > 0.000001f) // ray intersection
		{
			distance = g;
			return true;
		}

		// this means that there is a line intersection but not a ray intersection.
		return false;
	}

	/// <summary>
	/// Only indices 0, 1 and 2 are valid; any other index throws.
	/// </summary>
	public Vector3 this[int i] => i switch
	{
		0 => Vertex0,
		1 => Vertex1,
		2 => Vertex2,
		_ => throw new System.ArgumentOutOfRangeException(nameof(i), i, null)
	};
}

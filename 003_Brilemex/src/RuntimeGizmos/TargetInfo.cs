/*
 * Holds gizmo state (camera, mouse ray, ordered target roots, children) and a target's pivot and
 * previous position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RuntimeGizmos
{
	public class TransformGizmo : MonoBehaviour
	{
		public Ray mouseRay;
		public Camera myCamera;
		public List<Transform> targetRootsOrdered;

		public IEnumerable<Transform> children;
	}

    public class TargetInfo
	{
		public Vector3 centerPivotPoint;
		public Vector3 previousPosition;
	}
}

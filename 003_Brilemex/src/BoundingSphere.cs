/*
 * Pairs a center point of any type with a float radius in a mutable value type.
 */
using JetBrains.Annotations;

namespace Brilemex
{
	public struct BoundingSphere<T>
	{
		public T center;
		public float radius;
		
		public BoundingSphere(T center, float radius)
		{
			this.center = center;
			this.radius = radius;
		}
	}
}

// Stand-in for Unity's packages: Unity.Mathematics (math, quaternion), Unity.Collections (NativeArray), Unity.Jobs, Unity.Burst, and AOT's MonoPInvokeCallback.
using System;

namespace Unity.Mathematics
{
	public struct quaternion
	{
		public float x, y, z, w;
		public quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator quaternion(UnityEngine.Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);
		public static implicit operator UnityEngine.Quaternion(quaternion q) => new UnityEngine.Quaternion(q.x, q.y, q.z, q.w);
	}

	public static class math
	{
		public static int max(int x, int y) => x > y ? x : y;

		// The Hamilton product, a then b.
		public static quaternion mul(quaternion a, quaternion b) => new quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static quaternion inverse(quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static quaternion normalize(quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}
}

namespace Unity.Collections
{
	public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }
	public enum NativeArrayOptions { UninitializedMemory = 0, ClearMemory = 1 }

	// A managed array in place of native memory.
	public struct NativeArray<T> : IDisposable where T : struct
	{
		private T[] m_Buffer;

		/// <summary>
		/// The allocator and options are ignored, and the buffer is always zeroed. With
		/// UninitializedMemory, Unity may leave the memory uncleared.
		/// </summary>
		public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory) { m_Buffer = new T[length]; }

		public int Length => m_Buffer?.Length ?? 0;
		public T this[int index] { get => m_Buffer[index]; set => m_Buffer[index] = value; }
		public T[] ToArray() => (T[])m_Buffer.Clone();
		public void Dispose() => m_Buffer = null;
	}
}

namespace Unity.Collections.LowLevel.Unsafe
{
	// The callers only name the namespace.
	internal static class UnsafeNamespace { }
}

namespace Unity.Jobs
{
	internal static class JobsNamespace { }
}

namespace Unity.Burst
{
	internal static class BurstNamespace { }
}

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}

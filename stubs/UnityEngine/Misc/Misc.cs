// Stand-in for the Unity engine: UnityEngine.Serialization, UnityEngine.Scripting, UnityEngine.Profiling and UnityEngine.Assertions.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
		public string oldName { get; }
	}
}

namespace UnityEngine.Scripting
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public class PreserveAttribute : Attribute { }
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		// The memory this process holds, as the engine's reserved memory is this process's.
		public static long GetTotalReservedMemoryLong() => Environment.WorkingSet;
	}
}

namespace UnityEngine.Assertions
{
	// The callers only name the namespace.
	internal static class AssertionsNamespace { }
}

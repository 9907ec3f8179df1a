/*
 * Declares the nullable-annotation attributes internally so nullable reference type metadata can
 * be recorded where the libraries lack them. NullableAttribute holds per-type flags for members
 * and parameters; NullableContextAttribute holds a default flag for a whole type or method.
 */
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(
		AttributeTargets.Class |
		AttributeTargets.Property |
		AttributeTargets.Field |
		AttributeTargets.Event |
		AttributeTargets.Parameter |
		AttributeTargets.ReturnValue |
		AttributeTargets.GenericParameter,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed class NullableAttribute : Attribute
	{
		/// <summary>
		/// The single-byte constructor wraps its flag in a one-element array, so both constructors
		/// yield the same shape.
		/// </summary>
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte flag)
		{
			NullableFlags = new byte[] { flag };
		}

		public NullableAttribute(byte[] flags)
		{
			NullableFlags = flags;
		}
	}

	[AttributeUsage(
		AttributeTargets.Class |
		AttributeTargets.Struct |
		AttributeTargets.Interface |
		AttributeTargets.Delegate |
		AttributeTargets.Method,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed class NullableContextAttribute : Attribute
	{
		public readonly byte Flag;

		public NullableContextAttribute(byte flag)
		{
			Flag = flag;
		}
	}
}

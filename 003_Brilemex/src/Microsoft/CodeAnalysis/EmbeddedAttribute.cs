namespace Microsoft.CodeAnalysis
{
	using System;

	/// <summary>
	/// Indicates code is embedded from another assembly.
	/// </summary>
	internal sealed class EmbeddedAttribute : Attribute
	{
	}
}

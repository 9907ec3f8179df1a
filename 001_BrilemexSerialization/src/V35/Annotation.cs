using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// A note placed at one timeline frame, with optional drawn lines.
	/// </summary>
	public sealed class Annotation
	{
		/// <summary>
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int Frame { get; set; }
		/// <summary>
		/// Copied as it is during upgrade.
		/// </summary>
		[NotNull] public string Message { get; set; }

		/// <summary>
		/// Coordinates of poly lines that will be drawn on top of the avatar image to produce annotations.
		/// </summary>
		[NotNull] public Vector2[][] Lines { get; set; }

		/// <summary>
		/// Builds a V35 annotation from V34. The jagged Lines array is shared by reference.
		/// </summary>
		[NotNull]
		public new static Annotation Upgrade([NotNull] V34.Annotation old)
		{
			// Frame is copied without re-encoding.
			return new Annotation
			{
				Frame = old.Frame,
				Message = old.Message,
				Lines = old.Lines,
			};
		}
	}
}

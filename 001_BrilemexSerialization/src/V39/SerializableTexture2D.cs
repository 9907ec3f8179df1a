/*
 * Stores a texture as a width, a height and a byte array, all copied from V38.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V39
{
	#region Data

	[Serializable]
	public sealed class SerializableTexture2D
	{
		public int Width { get; set; }
		public int Height { get; set; }

		/// <summary>
		/// Upgrade hands over the same byte array object, so changes to it affect both versions.
		/// </summary>
		[NotNull]
		public byte[] Bytes { get; set; }

		[NotNull]
		public static SerializableTexture2D Upgrade([NotNull] V38.SerializableTexture2D old) =>
			new SerializableTexture2D
			{
				Width = old.Width , Height = old.Height , Bytes = old.Bytes ,
			};
	}

	#endregion
}

/*
 * Stores a texture's width, height and raw bytes, and upgrades it from version 24.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V25
{
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }

        public int Height { get; set; }

        [NotNull]
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Bytes receives the same array, so both versions share one buffer.
        /// </summary>
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V24.SerializableTexture2D old) =>
            new SerializableTexture2D { Width = old.Width, Height = old.Height, Bytes = old.Bytes };
    }
}

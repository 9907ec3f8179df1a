/*
 * Holds a texture as a width, a height and a byte array, and upgrades from V21 by assigning all
 * three; the bytes are neither decoded nor checked against the size.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V21.SerializableTexture2D old) => new SerializableTexture2D
        {
            Width = old.Width,
            Height = old.Height,
            Bytes = old.Bytes
        };
    }
}

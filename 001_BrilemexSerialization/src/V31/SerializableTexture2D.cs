/*
 * Version 31 texture with a width, a height and raw bytes. Upgrade copies the size and assigns the
 * same byte array, so both versions share one buffer.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public byte[] Bytes { get; set; }

        [NotNull] public static SerializableTexture2D Upgrade([NotNull] V30.SerializableTexture2D old) =>
            new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
    }
}

/*
 * Holds V43 texture data as raw bytes plus width and height, copied from V42.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class SerializableTexture2D
    {
        [NotNull]
        public byte[] Bytes { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V42.SerializableTexture2D old)
        {
            // Bytes is assigned by reference, so the V42 and V43 textures share one byte array.
            return new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }
}

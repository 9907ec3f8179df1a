/*
 * Keeps a texture's width, height and byte array. Upgrade carries all three over from V23 with no
 * decoding or resizing, so a 512 by 256 texture stays 512 by 256.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V24
{
    public sealed class SerializableTexture2D
    {
        public int      Width  { get; set; }
        public int      Height { get; set; }
        [NotNull] public byte[] Bytes  { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V23.SerializableTexture2D old) => new SerializableTexture2D {
                Width  = old.Width,
                Height = old.Height,
                Bytes  = old.Bytes,
                };
    }
}

/*
 * Width, height and raw bytes of a texture, carried over from V20 unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Upgrade assigns the V20 array reference, so both objects share one byte array. Nothing
        /// checks its length against Width and Height.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V20.SerializableTexture2D old) =>
            new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
    }
}

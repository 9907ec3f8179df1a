/*
 * V33 texture record. Upgrade copies the width, height and pixel byte array from V32.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// After Upgrade this is the same array object as the V32 texture's, so the two share their
        /// bytes.
        /// </summary>
        [NotNull]
        public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V32.SerializableTexture2D old) =>
            new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
    }
}

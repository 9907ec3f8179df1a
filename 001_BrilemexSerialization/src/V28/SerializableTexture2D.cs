/*
 * Holds a texture's Width, Height and raw Bytes; Upgrade copies the dimensions and assigns the
 * same byte array, so old and new objects share one buffer.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
{
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }

        public int Height { get; set; }

        [NotNull]
        public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V27.SerializableTexture2D old)
        {
            return new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }
}

/*
 * The width, height and raw bytes of a texture. Upgrade copies both sizes and reuses the same byte
 * array, so no pixel data is duplicated.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
{
    public sealed class SerializableTexture2D
    {
        [NotNull]
        public byte[] Bytes { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V41.SerializableTexture2D old) =>
            new SerializableTexture2D { Width = old.Width, Height = old.Height, Bytes = old.Bytes };
    }
}

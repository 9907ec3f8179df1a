using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Serialized <see cref="Texture2D"/>
    /// </summary>
    /// <seealso cref="V33.SerializableTexture2D"/>
    public sealed class SerializableTexture2D {
        /// <summary>
        /// Width in pixels
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Height in pixels
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Texture data
        /// </summary>
        [NotNull]
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Upgrades a V33 serialized 2D texture to V34
        /// </summary>
        /// <param name="old">V33 serialized 2D texture</param>
        /// <returns>V34 serialized 2D texture</returns>
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V33.SerializableTexture2D old) {
            // The Bytes array is assigned by reference, not copied, so the V33 and V34 textures
            // share the same buffer. Nothing checks that its length matches Width and Height.
            return new SerializableTexture2D {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }
}

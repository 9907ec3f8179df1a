/*
 * Holds a texture's width, height and raw byte payload, and upgrades the V46 form by copying all
 * three.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    public sealed class SerializableTexture2D {
        [NotNull]
        public byte[] Bytes {get;set;}

        public int Height {get;set;}
        public int Width {get;set;}

        /// <summary>
        /// Convert a V46 SerializableTexture2D into its V9 form.
        /// </summary>
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] global::Brilemex.Serialization.V46.SerializableTexture2D old) {
            // Nothing checks that the length of Bytes matches Width and Height; all three values
            // pass through as stored.
            return new SerializableTexture2D {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }
}

/*
 * Converts directional light state and Unity textures to and from their serializable forms.
 * DirectionalLightSnapshot copies the active flag, position, rotation and scale field by field in
 * both directions. Texture2DSnapshot either wraps an existing texture or rebuilds one from stored
 * width, height and image bytes, and writes itself back out as PNG.
 */
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;
using SerializableTexture2D = Brilemex.Serialization.SerializableTexture2D;

namespace Brilemex
{
    public sealed class DirectionalLightSnapshot
    {
        public DirectionalLightSnapshot(bool active, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Active = active;
            Position = position;
            Rotation = rotation;
            Scale = scale;
        }

        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull]
        public static DirectionalLightSnapshot FromSerializable(
            [NotNull] global::Brilemex.Serialization.SerializableDirectionalLight serializableLight)
        {
            return new DirectionalLightSnapshot(serializableLight.Active, serializableLight.Position, serializableLight.Rotation, serializableLight.Scale);
        }

        public global::Brilemex.Serialization.SerializableDirectionalLight ToSerializable()
        {
            return new global::Brilemex.Serialization.SerializableDirectionalLight()
            {
                Active = this.Active,
                Position = this.Position,
                Rotation = this.Rotation,
                Scale = this.Scale
            };
        }
    }

    public sealed class Texture2DSnapshot
    {
        private readonly Texture2D _texture;
        public Texture2D Texture => _texture;
        /// <summary>
        /// Stores the given texture reference as is, so later changes to that texture show up in
        /// ToSerializable.
        /// </summary>
        public Texture2DSnapshot(Texture2D texture2D)
        {
            _texture = texture2D;
        }
        
        /// <summary>
        /// Reached only through FromSerializable; LoadImage resizes the texture to the decoded
        /// image, so the stored width and height only set the initial size.
        /// </summary>
        private Texture2DSnapshot(int serializedSkyboxWidth, int serializedSkyboxHeight, byte[] serializedSkyboxBytes)
        {
            _texture = new Texture2D(serializedSkyboxWidth, serializedSkyboxHeight, TextureFormat.RGBA32, false);
            ImageConversion.LoadImage(Texture, serializedSkyboxBytes);
            Texture.mipMapBias = -1000; // Sharpens texture
            // Uploads the pixels to the GPU without building mipmaps, matching the mipless texture
            // created above.
            Texture.Apply(false);
        }

        [NotNull]
        public static Texture2DSnapshot FromSerializable([NotNull] SerializableTexture2D serializableTexture)
        {
            return new Texture2DSnapshot(serializableTexture.Width, serializableTexture.Height, serializableTexture.Bytes);
        }

        /// <summary>
        /// Bytes are PNG-encoded, so they decode again through LoadImage when FromSerializable
        /// rebuilds the texture.
        /// </summary>
        public SerializableTexture2D ToSerializable()
        {
            return new SerializableTexture2D()
            {
                Width = Texture.width,
                Height = Texture.height,
                Bytes = ImageConversion.EncodeToPNG(Texture)
            };
        }
    }
}

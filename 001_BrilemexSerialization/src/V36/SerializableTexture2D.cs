/*
 * Holds raw texture data, textured meshes placed in the scene and a directional light, each with
 * an Upgrade from V35. MeshFromTexture.Upgrade runs SerializableTexture2D.Upgrade on its colour
 * texture and, when one is present, on its depth texture.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public byte[] Bytes { get; set; }
        
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V35.SerializableTexture2D old)
        {
            // Bytes is the same array object as in old, not a copy.
            return new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }

    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        /// <summary>
        /// Optional; a null depth texture in V35 stays null rather than being upgraded.
        /// </summary>
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public UnityEngine.Vector3 Position { get; set; }
        public UnityEngine.Quaternion Rotation { get; set; }
        public UnityEngine.Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }
        
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V35.MeshFromTexture old)
        {
            // Position, Rotation and Scale are Unity structs and are copied by value. Of the two
            // textures, only the colour texture must be non-null in old.
            return new MeshFromTexture
            {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor
            };
        }
    }

    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public UnityEngine.Vector3 Position { get; set; }
        
        public UnityEngine.Quaternion Rotation { get; set; }
        public UnityEngine.Vector3 Scale { get; set; }
        
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V35.SerializableDirectionalLight old)
        {
            // All four fields are value types, so the result shares nothing with old.
            return new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
        }
    }
}

/*
 * A textured mesh with position, rotation, scale and depth factor, plus an optional depth texture.
 * Upgrade converts both textures through SerializableTexture2D.Upgrade. Only the depth texture is
 * null-checked, so it alone may stay null. The Vector3 and Quaternion values are copied as
 * structs.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
{
    public sealed class MeshFromTexture
    {
        public float DepthFactor { get; set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }

        [NotNull]
        public SerializableTexture2D Texture2D { get; set; }

        [CanBeNull]
        public SerializableTexture2D Texture2DDepth { get; set; }

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V41.MeshFromTexture old) =>
            new MeshFromTexture
            {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor,
            };
    }
}

/*
 * A textured mesh: colour texture, optional depth texture, position, rotation, scale and depth
 * factor. Upgrade rebuilds the textures through SerializableTexture2D.Upgrade and copies the rest.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V21
{
    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        /// <summary>
        /// Optional. A null V20 depth texture stays null, while a null Texture2D throws inside
        /// SerializableTexture2D.Upgrade.
        /// </summary>
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V20.MeshFromTexture old) =>
            new MeshFromTexture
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

/*
 * Stores a textured mesh with an optional depth texture, a position, a rotation and a scale, and
 * upgrades it from version 24. Both textures go through SerializableTexture2D.Upgrade, and the
 * transform values and depth factor are copied.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V25
{
    public sealed class MeshFromTexture
    {
        [NotNull]
        public SerializableTexture2D Texture2D { get; set; }

        [CanBeNull]
        public SerializableTexture2D Texture2DDepth { get; set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }

        public float DepthFactor { get; set; }

        /// <summary>
        /// A null V24 depth texture stays null and is never passed to the texture upgrade.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V24.MeshFromTexture old) =>
            new MeshFromTexture {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor
            };
    }
}

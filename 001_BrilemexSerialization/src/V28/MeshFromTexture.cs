/*
 * Describes a mesh built from a color texture and an optional depth texture, placed by Position,
 * Rotation and Scale and shaped by DepthFactor. Upgrade converts each texture through
 * SerializableTexture2D.Upgrade and copies the transform values.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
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

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V27.MeshFromTexture old)
        {
            // Texture2DDepth may be null and is checked before upgrading; Texture2D is required
            // and upgraded directly.
            return new MeshFromTexture
            {
                Texture2D = V28.SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : V28.SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor
            };
        }
    }
}

/*
 * Holds a V43 textured mesh placement: a main texture, an optional depth texture, a depth factor
 * and a position, rotation and scale, all upgraded from V42.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V43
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
        public static MeshFromTexture Upgrade([NotNull] V42.MeshFromTexture old)
        {
            // Texture2D must be present, while a null Texture2DDepth stays null. Each texture that
            // is present goes through SerializableTexture2D.Upgrade, and the transform structs are
            // copied by value.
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
}

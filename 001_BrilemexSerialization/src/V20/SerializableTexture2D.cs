/*
 * Version-20 records for scene extras: a texture given as size and raw bytes, a mesh built from a
 * texture with an optional depth texture and a transform, and a directional light with an active
 * flag and a transform. Each Upgrade copies plain values from its V19 counterpart. MeshFromTexture
 * goes through SerializableTexture2D.Upgrade for its textures.
 */
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace Brilemex.Serialization.V20 {
    public sealed class SerializableTexture2D {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Upgrade assigns the V19 byte array itself, so both texture records share the same pixel
        /// data.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V19.SerializableTexture2D old) {
            return new SerializableTexture2D {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }

    public sealed class MeshFromTexture {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }

        /// <summary>
        /// Optional. Upgrade keeps null as null, so a mesh with no depth texture stays without one.
        /// </summary>
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }

        /// <summary>
        /// Position, rotation and scale are Unity value types, so Upgrade copies them rather than
        /// sharing them.
        /// </summary>
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V19.MeshFromTexture old) {
            return new MeshFromTexture {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor
            };
        }
    }

    public sealed class SerializableDirectionalLight {
        /// <summary>
        /// The light's active flag is copied together with its transform values, unchanged.
        /// </summary>
        public bool Active { get; set; }

        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V19.SerializableDirectionalLight old) {
            return new SerializableDirectionalLight {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
        }
    }
}

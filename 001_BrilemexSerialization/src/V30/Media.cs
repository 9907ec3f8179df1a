using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;
using V29 = Brilemex.Serialization.V29;

namespace Brilemex.Serialization.V30 {
    /// <summary>
    /// Represents image 2D texture data and information.
    /// </summary>
    public sealed class SerializableTexture2D {
        /// <summary>
        /// Width of the texture.
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Height of the texture.
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// Raw bytes comprising the texture.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; } = null!;
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static SerializableTexture2D Upgrade([NotNull] V29.SerializableTexture2D old) => new SerializableTexture2D {
            Width = old.Width,
            Height = old.Height,
            Bytes = old.Bytes
        };
    }

    /// <summary>
    /// Represents an image mapped to a mesh.
    /// </summary>
    public sealed class MeshFromTexture {
        /// <summary>
        /// The model texture containing the raw image bytes.
        /// </summary>
        [NotNull] public SerializableTexture2D Texture2D { get; set; } = null!;
        /// <summary>
        /// The model texture containing the raw image bytes for Depth.
        /// </summary>
        [CanBeNull] public SerializableTexture2D? Texture2DDepth { get; set; } = null!;
        /// <summary>
        /// Position data of the image.
        /// </summary>
        public Vector3 Position { get; set; }
        /// <summary>
        /// Rotation data of the image.
        /// </summary>
        public Quaternion Rotation { get; set; }
        /// <summary>
        /// Scale data of the image.
        /// </summary>
        public Vector3 Scale { get; set; }
        /// <summary>
        /// The model depth factor.
        /// </summary>
        public float DepthFactor { get; set; }

        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static MeshFromTexture Upgrade([NotNull] V29.MeshFromTexture old) => new MeshFromTexture {
            Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
            Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale,
            DepthFactor = old.DepthFactor
        };
    }
}

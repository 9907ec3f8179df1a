/*
 * Describes a mesh built from a color texture and an optional depth texture, placed by position,
 * rotation and scale with a depth factor. Upgrade converts the textures through
 * SerializableTexture2D.Upgrade and copies the transform values and factor.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }

        /// <summary>
        /// The depth texture is optional, so a null old value yields null; the color texture goes
        /// to its Upgrade without a check.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V21.MeshFromTexture old) => new MeshFromTexture
        {
            Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
            Texture2DDepth = old.Texture2DDepth == null
                ? null
                : SerializableTexture2D.Upgrade(old.Texture2DDepth),
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale,
            DepthFactor = old.DepthFactor
        };
    }
}

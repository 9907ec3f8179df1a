/*
 * Describes a textured mesh with an optional depth texture, a transform and a depth factor. It
 * upgrades from V23 by converting both textures through SerializableTexture2D.Upgrade and copying
 * the rest unchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V24
{
    public sealed class MeshFromTexture
    {
        [NotNull]  public SerializableTexture2D Texture2D      { get; set; }
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public             Vector3               Position       { get; set; }
        public             Quaternion            Rotation       { get; set; }
        public             Vector3               Scale          { get; set; }
        public             float                 DepthFactor    { get; set; }

        /// <summary>
        /// Texture2DDepth is the only member guarded for null, so a V23 mesh without depth keeps a
        /// null depth. Texture2D must be present, because the texture Upgrade reads old.Width.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V23.MeshFromTexture old) => new MeshFromTexture {
                Texture2D      = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position       = old.Position,
                Rotation       = old.Rotation,
                Scale          = old.Scale,
                DepthFactor    = old.DepthFactor,
                    };
    }
}

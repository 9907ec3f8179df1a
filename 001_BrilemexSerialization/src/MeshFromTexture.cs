using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
    /// <summary>
    /// A mesh rebuilt from a colour texture and an optional depth texture, together with its
    /// transform and a depth scale.
    /// </summary>
    public sealed class MeshFromTexture {
        /// <summary>
        /// Factor applied to the depth when rendering the initial mesh.
        /// </summary>
        public float DepthFactor {get;set;}

        /// <summary>
        /// Position of the mesh.
        /// </summary>
        public Vector3 Position {get;set;}

        /// <summary>
        /// Rotation of the mesh.
        /// </summary>
        public Quaternion Rotation {get;set;}

        /// <summary>
        /// Scale of the mesh.
        /// </summary>
        public Vector3 Scale {get;set;}

        /// <summary>
        /// Compressed input texture used to render the initial mesh.
        /// </summary>
        [NotNull]
        public SerializableTexture2D Texture2D {get;set;}

        /// <summary>
        /// Compressed input depth texture. Can be null.
        /// </summary>
        [CanBeNull]
        public SerializableTexture2D Texture2DDepth {get;set;}

        /// <summary>
        /// Convert a V46 MeshFromTexture into its current form.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] global::Brilemex.Serialization.V46.MeshFromTexture old) {
            // The depth texture is optional. The null check keeps it null, because passing null to
            // Upgrade would throw when it reads Width.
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
}

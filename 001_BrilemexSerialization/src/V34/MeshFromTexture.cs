using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// <see cref="Texture2D"/> turned into mesh in Unity with additional transformational parameters
    /// </summary>
    /// <seealso cref="V33.MeshFromTexture"/>
    public sealed class MeshFromTexture {
        /// <summary>
        /// The color data of an image to be turned into a mesh
        /// </summary>
        [NotNull]
        public SerializableTexture2D Texture2D { get; set; }
        /// <summary>
        /// The grayscale data of an image to be re-interpreted as depth to add real depth to the mesh
        /// </summary>
        [CanBeNull]
        public SerializableTexture2D Texture2DDepth { get; set; }
        /// <summary>
        /// Position, Rotation and Scale are Unity value types, so they are copied by value. The
        /// Rotation quaternion is not normalised on upgrade.
        /// </summary>
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        /// <summary>
        /// Modify the depth/bulge of the mesh
        /// </summary>
        public float DepthFactor { get; set; }

        /// <summary>
        /// Upgrades a V33 mesh from a texture to V34
        /// </summary>
        /// <param name="old">V33 mesh from a texture</param>
        /// <returns>V34 mesh from a texture</returns>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V33.MeshFromTexture old) {
            // The colour texture is required and always upgraded. The depth texture is optional
            // and stays null when the old mesh has none.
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

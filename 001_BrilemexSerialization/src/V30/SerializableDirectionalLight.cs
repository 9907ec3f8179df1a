using JetBrains.Annotations;
using UnityEngine;
using V29 = Brilemex.Serialization.V29;

namespace Brilemex.Serialization.V30 {
    /// <summary>
    /// Represents a directional light.
    /// </summary>
    public sealed class SerializableDirectionalLight {
        /// <summary>
        /// Whether the directional light is active or not.
        /// </summary>
        public bool Active { get; set; }
        /// <summary>
        /// Light position.
        /// </summary>
        public Vector3 Position { get; set; }
        /// <summary>
        /// Light rotation.
        /// </summary>
        public Quaternion Rotation { get; set; }
        /// <summary>
        /// Light scale.
        /// </summary>
        public Vector3 Scale { get; set; }
        /// <summary>
        /// Upgrade using the previous version.
        /// </summary>
        [NotNull] public static SerializableDirectionalLight Upgrade([NotNull] V29.SerializableDirectionalLight old) => new SerializableDirectionalLight {
            Active = old.Active,
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale
        };
    }
}

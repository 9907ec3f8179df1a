using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Unity Directional Light
    /// </summary>
    /// <seealso cref="V33.SerializableDirectionalLight"/>
    public sealed class SerializableDirectionalLight {
        /// <summary>
        /// Active, the Unity position, the rotation quaternion and the scale are copied by value
        /// during the upgrade.
        /// </summary>
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        /// <summary>
        /// Upgrades a V33 Unity Serializable Directional Light to V34
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V33.SerializableDirectionalLight old) {
            // All fields here are value types, so the upgraded light shares no state with the V33
            // light.
            return new SerializableDirectionalLight {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
        }
    }
}

/*
 * Records a directional light's active flag and its transform as position, rotation and scale, and
 * upgrades the V46 form by copying those four values.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
    public sealed class SerializableDirectionalLight {
        public bool Active {get;set;}
        public Vector3 Position {get;set;}
        public Quaternion Rotation {get;set;}
        public Vector3 Scale {get;set;}

        /// <summary>
        /// Convert a V46 SerializableDirectionalLight into its V9 form.
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] global::Brilemex.Serialization.V46.SerializableDirectionalLight old) {
            // Vector3 and Quaternion are Unity structs, so each assignment copies the value.
            return new SerializableDirectionalLight {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
        }
    }
}

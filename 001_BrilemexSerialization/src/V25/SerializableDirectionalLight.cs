/*
 * Stores a directional light's active flag and transform and upgrades it from version 24 by
 * copying each field.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V25
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }

        /// <summary>
        /// The vectors and the quaternion are Unity value types, so they are copied rather than
        /// shared.
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V24.SerializableDirectionalLight old) =>
            new SerializableDirectionalLight {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
    }
}

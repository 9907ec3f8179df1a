/*
 * Stores a light's active flag, position, rotation and scale. Upgrade copies the flag and the
 * Vector3 and Quaternion structs by value, so the new object holds its own copies.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V41.SerializableDirectionalLight old) =>
            new SerializableDirectionalLight
            {
                Active = old.Active, Position = old.Position, Rotation = old.Rotation, Scale = old.Scale,
            };
    }
}

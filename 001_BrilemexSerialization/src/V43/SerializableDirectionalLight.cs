/*
 * Holds the active flag and transform of a V43 directional light, copied from V42.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V43
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V42.SerializableDirectionalLight old)
        {
            // Position, Rotation and Scale are Unity structs, so the V43 light gets its own copies
            // instead of shared references.
            return new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
        }
    }
}

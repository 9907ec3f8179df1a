/*
 * Stores a directional light's active flag and transform, and Upgrade copies each value unchanged
 * from the V23 form. Position, Rotation and Scale are Unity value types, so no transform is
 * recomputed.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V24
{
    public sealed class SerializableDirectionalLight
    {
                 public bool       Active   { get; set; }
                 public Vector3    Position { get; set; }
                 public Quaternion Rotation { get; set; }
                 public Vector3    Scale    { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V23.SerializableDirectionalLight old) => new SerializableDirectionalLight {
                Active   = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale    = old.Scale,
                    };
    }
}

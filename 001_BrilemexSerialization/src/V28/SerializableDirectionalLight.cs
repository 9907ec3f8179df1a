/*
 * Records a directional light's active flag and its Position, Rotation and Scale; Upgrade copies
 * all four from the V27 light, and the Unity structs are copied by value.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V27.SerializableDirectionalLight old)
        {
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

/*
 * Version 31 directional light state: an active flag with a position, rotation and scale. Upgrade
 * copies all four from version 30, and the Unity vector and quaternion structs are copied by
 * value.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V31
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull] public static SerializableDirectionalLight Upgrade([NotNull] V30.SerializableDirectionalLight old) =>
            new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
    }
}

/*
 * V33 directional light state. Upgrade copies the active flag and the position, rotation and scale
 * from the V32 light unchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V33
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
            
        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V32.SerializableDirectionalLight old) =>
            new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
    }
}

/*
 * Holds a directional light's active flag, position, rotation and scale for V22. Upgrade builds it
 * from the V21 light by copying all four values without conversion, so a null old throws
 * NullReferenceException.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        public Vector3 Scale { get; set; }
        
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] global::Brilemex.Serialization.V21.SerializableDirectionalLight old)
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

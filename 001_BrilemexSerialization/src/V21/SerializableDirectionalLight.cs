/*
 * Active flag plus position, rotation and scale of a directional light, copied from V20.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V21
{
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        /// <summary>
        /// Vector3 and Quaternion are Unity structs, so Upgrade copies their values rather than
        /// sharing them.
        /// </summary>
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade(
            [NotNull] V20.SerializableDirectionalLight old)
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

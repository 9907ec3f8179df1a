using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Brilemex.Serialization.V18
{
    /// <summary>
    /// A textured mesh placed in the scene (skybox or flat image), new in V18; V18.SerializedProject
    /// starts its lists empty, so it has no Upgrade.
    /// </summary>
    [Serializable]
    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }
    }

    /// <summary>
    /// The scene's directional light, new in V18, which starts without one.
    /// </summary>
    [Serializable]
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
    }
}

using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization
{
    /// <summary>
    /// A dictionary that maps human body bones to euler rotations.
    /// See <see cref="EulerRotation"/> for more information.
    /// </summary>
    public sealed class AvatarPoseOffset
    {
        /// <summary>
        /// The mapped rotations.
        /// </summary>
        [NotNull] public Dictionary<HumanBodyBones, EulerRotation> Rotations { get; set; }
    }
}

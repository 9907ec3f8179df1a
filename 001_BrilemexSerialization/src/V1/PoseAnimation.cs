/*
 * Holds position and rotation motion as two arrays of Unity AnimationCurves.
 */
using UnityEngine;

namespace Brilemex.Serialization.V1
{
    public class PoseAnimation
    {
        [JetBrains.Annotations.NotNull]
        public AnimationCurve[] Position { get; set; }

        [JetBrains.Annotations.NotNull]
        public AnimationCurve[] Rotation { get; set; }
    }
}

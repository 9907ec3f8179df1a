/*
 * Stores a rotation as four AnimationCurve objects, X, Y, Z and W; Upgrade assigns the V27 curves
 * by reference, so old and new objects share the same curve instances.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
{
    public sealed class RotationAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }

        [NotNull]
        public AnimationCurve Y { get; set; }

        [NotNull]
        public AnimationCurve Z { get; set; }

        [NotNull]
        public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V27.RotationAnimation old)
        {
            return new RotationAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
        }
    }
}

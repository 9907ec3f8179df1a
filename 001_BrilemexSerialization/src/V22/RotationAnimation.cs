/*
 * Stores a rotation as four Unity curves, X, Y, Z and W, and upgrades from V21 by assigning the
 * same curves; PoseAnimation and the facial eye rotations upgrade through it.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V21.RotationAnimation old) => new RotationAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W
        };
    }
}

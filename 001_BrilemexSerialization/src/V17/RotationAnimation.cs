/*
 * Upgrades a rotation animation stored as four separate AnimationCurve values, X, Y, Z and W. Each
 * curve is assigned directly from V16, and the curves are not adjusted relative to each other.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade(
            [NotNull] V16.RotationAnimation old
        ) => new RotationAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W,
        };
    }
}

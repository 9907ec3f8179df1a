/*
 * Upgrades a position animation made of three AnimationCurve values, X, Y and Z, assigning each
 * from the V16 object directly. Both PoseAnimation and TriangulatedPoseAnimation build on this
 * type.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade(
            [NotNull] V16.PositionAnimation old
        ) => new PositionAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
        };
    }
}

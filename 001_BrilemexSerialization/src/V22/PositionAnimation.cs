/*
 * Stores a position as three Unity curves, X, Y and Z, and upgrades from V21 by assigning the same
 * curves; PoseAnimation and TriangulatedPoseAnimation both upgrade through it.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V21.PositionAnimation old) => new PositionAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z
        };
    }
}

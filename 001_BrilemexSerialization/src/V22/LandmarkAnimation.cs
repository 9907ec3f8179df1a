/*
 * Stores one landmark as four Unity curves, X, Y, Z and Visibility, and upgrades from V21 by
 * assigning the same four curves. EstimatedPoseAnimation.Upgrade calls it once per landmark.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V21.LandmarkAnimation old) => new LandmarkAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Visibility = old.Visibility
        };
    }
}

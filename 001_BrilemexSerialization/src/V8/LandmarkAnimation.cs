/*
 * Keeps four Unity AnimationCurves, X, Y, Z and Visibility, for one landmark; Upgrade assigns each
 * curve from the V7 landmark unchanged and serves as the selector for every element in
 * EstimatedPoseAnimation.Upgrade.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class LandmarkAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }

        [NotNull]
        public AnimationCurve Y { get; set; }

        [NotNull]
        public AnimationCurve Z { get; set; }

        [NotNull]
        public AnimationCurve Visibility { get; set; }
        
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.LandmarkAnimation old) =>
            new LandmarkAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
    }
}

/*
 * Version-20 landmark animation with X, Y, Z and visibility curves. Upgrade reuses the same four
 * AnimationCurve objects from the V19 landmark.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20 {
    public sealed class LandmarkAnimation {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V19.LandmarkAnimation old) {
            return new LandmarkAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
        }
    }
}

/*
 * Version-20 rotation animation stored as four curves X, Y, Z and W. Upgrade reuses the same curve
 * objects from the V19 record.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20 {
    public sealed class RotationAnimation {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V19.RotationAnimation old) {
            return new RotationAnimation { X = old.X, Y = old.Y, Z = old.Z, W = old.W };
        }
    }
}

/*
 * Version-20 position animation with one curve per axis. Upgrade reuses the V19 curve objects.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20 {
    public sealed class PositionAnimation {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V19.PositionAnimation old) {
            return new PositionAnimation { X = old.X, Y = old.Y, Z = old.Z };
        }
    }
}

/*
 * Holds a rotation as four curves, one each for X, Y, Z and W, and upgrades it from version 24.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V25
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

        /// <summary>
        /// The same AnimationCurve objects are reused, so editing a curve through either version
        /// affects both.
        /// </summary>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V24.RotationAnimation old) =>
            new RotationAnimation { X = old.X, Y = old.Y, Z = old.Z, W = old.W };
    }
}

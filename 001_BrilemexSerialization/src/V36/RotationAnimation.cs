/*
 * Stores four curves, X, Y, Z and W, and copies them from V35. The upgraded object holds the same
 * AnimationCurve instances as old, so editing one edits the other.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V36
{
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }
        
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V35.RotationAnimation old)
        {
            return new RotationAnimation
            {
                X = old.X, Y = old.Y, Z = old.Z, W = old.W
            };
        }
    }
}

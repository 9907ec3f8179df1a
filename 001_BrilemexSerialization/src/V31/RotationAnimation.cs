/*
 * Holds four component curves, X, Y, Z and W, and upgrades from V30 by assigning each curve
 * directly. PoseAnimation uses it for rotation, and FacialAnimation uses it for each eye.
 */
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }
        
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V30.RotationAnimation old)
        {
            return new RotationAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
        }
    }
}

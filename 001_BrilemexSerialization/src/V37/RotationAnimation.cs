/*
 * Holds a rotation as four component curves X, Y, Z and W. The V36 upgrade carries the four curve
 * references over unchanged, with no resampling or normalisation.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V36.RotationAnimation old) =>
            new RotationAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W,
            };
    }
}

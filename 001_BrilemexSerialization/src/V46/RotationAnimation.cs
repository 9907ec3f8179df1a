/*
 * Holds one animation curve for each quaternion component W, X, Y and Z. Upgrade reuses the four
 * curves of the old rotation, so both versions refer to the same AnimationCurve objects.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{

public sealed class RotationAnimation
{
    [NotNull] public AnimationCurve             W         { get; set; }
    [NotNull] public AnimationCurve             X         { get; set; }
    [NotNull] public AnimationCurve             Y         { get; set; }
    [NotNull] public AnimationCurve             Z         { get; set; }

    [NotNull]
    public static RotationAnimation Upgrade([NotNull] V45.RotationAnimation old) =>
        new RotationAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W
        };
}

}

/*
 * Pairs a position animation with a rotation animation. Upgrade rebuilds each part through its own
 * Upgrade, so neither part of the old pose may be null.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{

public sealed class PoseAnimation
{
    [NotNull]  public PositionAnimation     Position  { get; set; }
    [NotNull]  public RotationAnimation     Rotation  { get; set; }

    [NotNull]
    public static PoseAnimation Upgrade([NotNull] V45.PoseAnimation old) =>
        new PoseAnimation
        {
            Position = PositionAnimation.Upgrade(old.Position),
            Rotation = RotationAnimation.Upgrade(old.Rotation)
        };
}

}

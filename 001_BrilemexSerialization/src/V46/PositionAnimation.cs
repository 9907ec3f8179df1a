/*
 * Holds X, Y and Z position curves along with a unit and a coordinate system. Upgrade reuses the
 * three curves and casts the old unit and coordinate system to this version's PositionUnit and
 * CoordinateSystem types.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{

public sealed class PositionAnimation
{
    public     CoordinateSystem System { get; set; }
    public     PositionUnit     Unit   { get; set; }
    [NotNull]  public     AnimationCurve X      { get; set; }
    [NotNull]  public     AnimationCurve Y      { get; set; }
    [NotNull]  public     AnimationCurve Z      { get; set; }


    [NotNull]
    public static PositionAnimation Upgrade([NotNull] V45.PositionAnimation old) =>
        new PositionAnimation
        {
            X      = old.X,
            Y      = old.Y,
            Z      = old.Z,
            Unit   = (PositionUnit) old.Unit,
            System = (CoordinateSystem) old.System
        };
}

}

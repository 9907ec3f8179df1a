/*
 * Holds a validity flag and an array of quaternion rotations. Upgrade copies the flag and reuses
 * the same rotations array.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{

public sealed class IsohandPose
{
    public bool         IsValid   { get; set; }
    [NotNull]
    public Quaternion[] Rotations     { get; set; }
    [NotNull]
    public static IsohandPose Upgrade([NotNull] V45.IsohandPose old) =>
        new IsohandPose
        {
            IsValid   = old.IsValid,
            Rotations = old.Rotations,
        };
}

}

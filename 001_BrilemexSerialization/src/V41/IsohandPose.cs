/*
 * A hand pose made of a rotation array and a validity flag. Upgrade copies the flag and shares the
 * same Quaternion array.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class IsohandPose
    {
        public bool IsValid { get; set; }

        [NotNull]
        public Quaternion[] Rotations { get; set; }

        [NotNull]
        public static IsohandPose Upgrade([NotNull] V40.IsohandPose old) =>
            new IsohandPose { IsValid = old.IsValid, Rotations = old.Rotations };
    }
}

/*
 * Holds one hand pose as an array of rotations with a validity flag. The V36 upgrade copies both
 * unchanged, so the rotation array keeps its length and order.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using UnityEngine;
    using JetBrains.Annotations;

    public sealed class IsohandPose
    {
        public bool IsValid { get; set; }
        [NotNull] public Quaternion[] Rotations { get; set; }

        [NotNull]
        public static IsohandPose Upgrade([NotNull] V36.IsohandPose old) =>
            new IsohandPose()
            {
                IsValid = old.IsValid,
                Rotations = old.Rotations,
            };
    }
}

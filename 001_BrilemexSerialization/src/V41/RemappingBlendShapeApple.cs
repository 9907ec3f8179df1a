/*
 * Pairs one face blend shape with a minimum and a maximum remapping value. Upgrade casts the old
 * name numerically to FaceBlendShape and copies both floats.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class RemappingBlendShapeApple
    {
        public FaceBlendShape AppleName { get; set; }

        public float MaxRemapping { get; set; }

        public float MinRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V40.RemappingBlendShapeApple old) =>
            new RemappingBlendShapeApple
            {
                AppleName = (FaceBlendShape)old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
            };
    }
}

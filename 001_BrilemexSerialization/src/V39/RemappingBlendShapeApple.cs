/*
 * Pairs a face blend shape with a minimum and a maximum remapping value. Upgrade converts
 * AppleName to FaceBlendShape by a cast that keeps the underlying number, so a renumbered member
 * would map to another shape. The two floats are copied.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V39
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class RemappingBlendShapeApple
    {
        public FaceBlendShape AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade(
            [NotNull] global::Brilemex.Serialization.V38.RemappingBlendShapeApple old) =>
            new RemappingBlendShapeApple
            {
                AppleName = (FaceBlendShape)old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
            };
    }
}

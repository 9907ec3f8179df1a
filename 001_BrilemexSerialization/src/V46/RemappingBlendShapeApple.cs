/*
 * Pairs a face blend shape with minimum and maximum remapping floats. Upgrade casts the old
 * blend-shape name to this version's FaceBlendShape and copies both bounds unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{

public sealed class RemappingBlendShapeApple
{
    public FaceBlendShape       AppleName      { get; set; }
    public float                MaxRemapping   { get; set; }
    public float                MinRemapping   { get; set; }

    [NotNull]
    public static RemappingBlendShapeApple Upgrade([NotNull] V45.RemappingBlendShapeApple old) =>
        new RemappingBlendShapeApple
        {
            AppleName    = (FaceBlendShape) old.AppleName,
            MinRemapping = old.MinRemapping,
            MaxRemapping = old.MaxRemapping
        };
}

}

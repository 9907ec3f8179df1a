/*
 * Maps one blend shape name to a min/max remapping range. Brilemex.Upgrade converts its list of
 * these one entry at a time through this Upgrade, which copies the name and both bounds.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V17;

public sealed class RemappingBlendShapeApple
{
    [NotNull] public string AppleName { set; get; }
    public float MinRemapping { set; get; }
    public float MaxRemapping { set; get; }

    [NotNull]
    public static RemappingBlendShapeApple Upgrade([NotNull] V16.RemappingBlendShapeApple old) =>
        new()
        {
            AppleName = old.AppleName,
            MinRemapping = old.MinRemapping,
            MaxRemapping = old.MaxRemapping
        };
}

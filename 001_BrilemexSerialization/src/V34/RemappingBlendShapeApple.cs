/*
 * Maps one face-tracking blend-shape name, AppleName, to a min and max remapping value. Upgrade
 * copies the name and both bounds from V33 as they are.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class RemappingBlendShapeApple
  {
    [NotNull]
    public string AppleName { get; set; }

    public float MinRemapping { get; set; }

    public float MaxRemapping { get; set; }

    [NotNull]
    public static RemappingBlendShapeApple Upgrade([NotNull] V33.RemappingBlendShapeApple old)
      => new RemappingBlendShapeApple {
        AppleName = old.AppleName,
        MinRemapping = old.MinRemapping,
        MaxRemapping = old.MaxRemapping };
  }
}

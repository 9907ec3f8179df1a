/*
 * Stores vertical and horizontal min and max bounds for one eye. Upgrade copies all four floats
 * from V33 unchanged and does not check that each min is below its max.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class EyeRemapValues
  {
    public float MinVertical { get; set; }

    public float MaxVertical { get; set; }

    public float MinHorizontal { get; set; }

    public float MaxHorizontal { get; set; }

    [NotNull]
    public static EyeRemapValues Upgrade([NotNull] V33.EyeRemapValues old)
      => new EyeRemapValues {
        MinVertical = old.MinVertical,
        MaxVertical = old.MaxVertical,
        MinHorizontal = old.MinHorizontal,
        MaxHorizontal = old.MaxHorizontal };
  }
}

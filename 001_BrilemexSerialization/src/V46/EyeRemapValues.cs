/*
 * Holds minimum and maximum horizontal and vertical remap bounds for one eye; Upgrade copies all
 * four floats unchanged from the previous format, with no check that each minimum lies below its
 * maximum.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{

public sealed class EyeRemapValues
{
    public float MaxHorizontal { get; set; }
    public float MaxVertical   { get; set; }
    public float MinHorizontal { get; set; }
    public float MinVertical   { get; set; }

    [NotNull]
    public static EyeRemapValues Upgrade([NotNull] V45.EyeRemapValues old) =>
        new EyeRemapValues
        {
            MinVertical   = old.MinVertical,
            MaxVertical   = old.MaxVertical,
            MinHorizontal = old.MinHorizontal,
            MaxHorizontal = old.MaxHorizontal
        };
}

}

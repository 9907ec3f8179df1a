/*
 * Holds a vertical and a horizontal min/max range for one eye. Upgrade copies all four bounds from
 * the V16 record as they are, with no check that each min lies below its max.
 */
namespace Brilemex.Serialization.V17;

public sealed class EyeRemapValues
{
    public float MinVertical { set; get; }
    public float MaxVertical { set; get; }
    public float MinHorizontal { set; get; }
    public float MaxHorizontal { set; get; }

    public static EyeRemapValues Upgrade(V16.EyeRemapValues old) => new()
    {
        MinVertical = old.MinVertical,
        MaxVertical = old.MaxVertical,
        MinHorizontal = old.MinHorizontal,
        MaxHorizontal = old.MaxHorizontal
    };
}

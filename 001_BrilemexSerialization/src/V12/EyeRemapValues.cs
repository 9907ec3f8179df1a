/*
 * Holds the version 12 vertical and horizontal bounds for one eye. Upgrade copies all four bounds
 * unchanged from version 11, and Brilemex.Upgrade calls it once per eye.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V12
{
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }


        public static EyeRemapValues Upgrade(V11.EyeRemapValues old) =>
            new()
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
    }
}

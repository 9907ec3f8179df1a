/*
 * Holds minimum and maximum horizontal and vertical values. Upgrade copies all four floats
 * unchanged, with no clamping and no check that a minimum is below its maximum.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class EyeRemapValues
    {
        public float MaxHorizontal { get; set; }

        public float MaxVertical { get; set; }

        public float MinHorizontal { get; set; }

        public float MinVertical { get; set; }

        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] V40.EyeRemapValues old) =>
            new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal,
            };
    }
}

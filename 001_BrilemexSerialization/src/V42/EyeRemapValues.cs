/*
 * Holds the vertical and horizontal min/max ranges for one eye in V42 and copies all four values
 * unchanged from V41. Nothing is clamped or reordered, so a minimum above its maximum carries over
 * as it is.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V42
{
    public sealed class EyeRemapValues
    {
        public float MaxVertical { get; set; }

        public float MinVertical { get; set; }

        public float MaxHorizontal { get; set; }

        public float MinHorizontal { get; set; }

        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] V41.EyeRemapValues old)
        {
            return new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
        }
    }
}

/*
 * Holds four float bounds for one eye, two vertical and two horizontal, and builds the V39 copy
 * field by field. Upgrade does not check that each minimum is below its maximum.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V39
{
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] global::Brilemex.Serialization.V38.EyeRemapValues old) =>
            new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal,
            };
    }
}

/*
 * Links one blend-shape name to a minimum and maximum remap value. Upgrade copies all three from
 * version 11, and Brilemex.Upgrade applies it to each list entry.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V12
{
    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V11.RemappingBlendShapeApple old) =>
            new()
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
    }
}

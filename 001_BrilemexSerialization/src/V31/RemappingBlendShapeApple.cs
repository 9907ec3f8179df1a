/*
 * One entry of a character's blend-shape remapping list: a name with its min and max remap values.
 * Brilemex.Upgrade copies it field for field through Select.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V30.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
            };
        }
    }
}

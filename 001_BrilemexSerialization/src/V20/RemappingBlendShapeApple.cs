/*
 * An Apple blend-shape name with a min and max remapping value, copied unchanged from V19.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20
{
    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        /// <summary>
        /// The bounds are copied as stored. Nothing checks that MinRemapping is at most
        /// MaxRemapping.
        /// </summary>
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V19.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }
}

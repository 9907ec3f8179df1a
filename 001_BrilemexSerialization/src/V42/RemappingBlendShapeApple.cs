/*
 * Holds one V42 face blend-shape remapping entry with its min and max remap values, built from V41
 * by copying the floats.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V42
{
    public sealed class RemappingBlendShapeApple
    {
        public FaceBlendShape AppleName { get; set; }

        public float MaxRemapping { get; set; }

        public float MinRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V41.RemappingBlendShapeApple old)
        {
            // The AppleName cast keeps the enum's numeric value, so FaceBlendShape members map
            // across versions by number, not by name.
            return new RemappingBlendShapeApple
            {
                AppleName = (FaceBlendShape) old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }
}

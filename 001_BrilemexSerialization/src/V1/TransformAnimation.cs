/*
 * Pairs an integer Id with one PoseAnimation annotated never null.
 */
namespace Brilemex.Serialization.V1
{
    public class TransformAnimation
    {
        public int Id { get; set; }

        [JetBrains.Annotations.NotNull]
        public PoseAnimation PoseAnimation { get; set; }
    }
}

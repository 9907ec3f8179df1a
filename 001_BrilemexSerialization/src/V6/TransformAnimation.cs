/*
 * Gives a standalone object an id and a pose curve set; Upgrade keeps the id and rebuilds the pose
 * through PoseAnimation.Upgrade.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V6
{
    public sealed class TransformAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public PoseAnimation PoseAnimation { get; set; }

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] V5.TransformAnimation old)
        {
            return new TransformAnimation
            {
                Id = old.Id,
                PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation),
            };
        }
    }
}

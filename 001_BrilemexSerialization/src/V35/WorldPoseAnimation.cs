using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
    /// <summary>
    /// World Pose Animation for a Human Body. (Global position animation)
    /// </summary>
    public sealed class WorldPoseAnimation
    {
        /// <summary>
        /// ID of the World Pose animation.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Body part position with animation information.
        /// </summary>
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }
        
        /// <summary>
        /// Builds V35 world pose data from V34. An old array with exactly 84 entries is cut down to
        /// its first 42. Any other length is kept whole, including an empty array.
        /// </summary>
        [NotNull]
        public new static WorldPoseAnimation Upgrade([NotNull] V34.WorldPoseAnimation old)
        {
            // For example, 84 entries become 42, while 42 or 33 entries pass through unchanged.
            return new WorldPoseAnimation()
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Length == 84
                    ? old.PositionAnimations
                        .Take(42)
                        .Select(PositionAnimation.Upgrade)
                        .ToArray()
                    : old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
            };
        }
    }
}

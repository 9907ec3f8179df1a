/*
 * Holds an array of position tracks under one animation id. It upgrades from V30 by rebuilding
 * that array in order through PositionAnimation.Upgrade, keeping the Id that
 * AnimationBundle.WorldPoseAnimationId refers to.
 */
using System.Linq;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }
        
        [NotNull]
        public static WorldPoseAnimation Upgrade([NotNull] V30.WorldPoseAnimation old)
        {
            return new WorldPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray()
            };
        }
    }
}

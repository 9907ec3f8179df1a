/*
 * Holds a set of position curves under an Id. Upgrade builds it from V27 by converting each
 * PositionAnimation in order into a new array of the same length.
 */
#nullable enable
using System.Linq;
using JetBrains.Annotations;
using SerializedWorldPoseAnimation = Brilemex.Serialization.V27.WorldPoseAnimation;

namespace Brilemex.Serialization.V28
{
    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static WorldPoseAnimation Upgrade([NotNull] SerializedWorldPoseAnimation old) =>
            new WorldPoseAnimation
                {
                    Id = old.Id,
                    PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
                };
    }
}

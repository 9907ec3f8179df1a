/*
 * Holds an id and an array of position animations, and upgrades from V21 by keeping the id and
 * converting each position animation, in order, into a new array.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V21.TriangulatedPoseAnimation old) =>
            new TriangulatedPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray()
            };
    }
}

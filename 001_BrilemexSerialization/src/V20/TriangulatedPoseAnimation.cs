/*
 * Version-20 triangulated pose with an id and position animations. Upgrade converts each V19
 * position animation in order into a new array of equal length.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class TriangulatedPoseAnimation {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V19.TriangulatedPoseAnimation old) {
            return new TriangulatedPoseAnimation {
                Id = old.Id, PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray()
            };
        }
    }
}

/*
 * Upgrades a triangulated pose animation by copying its Id and converting each element of its
 * PositionAnimations array through PositionAnimation.Upgrade. Array length and order are kept, so
 * indices still match.
 */
using System.Linq;
using JetBrains.Annotations;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static TriangulatedPoseAnimation Upgrade(
            [NotNull] V16.TriangulatedPoseAnimation old
        ) => new TriangulatedPoseAnimation
        {
            Id = old.Id,
            PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
        };
    }
}

/*
 * Upgrades a pose animation made of an array of landmark animations, converting each element
 * through LandmarkAnimation.Upgrade. ToArray keeps the original order and length, so each landmark
 * keeps its index.
 */
using System.Linq;
using JetBrains.Annotations;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class EstimatedPoseAnimation
    {
        [NotNull]
        public LandmarkAnimation[] LandmarksAnimation { get; set; }

        [NotNull]
        public static EstimatedPoseAnimation Upgrade(
            [NotNull] V16.EstimatedPoseAnimation old
        ) => new EstimatedPoseAnimation
        {
            LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
        };
    }
}

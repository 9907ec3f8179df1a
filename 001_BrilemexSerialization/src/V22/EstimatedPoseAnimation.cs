/*
 * Holds per-landmark curves for an estimated pose and upgrades from V21 by converting each
 * landmark, in order, into a new array of V22 LandmarkAnimation objects.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class EstimatedPoseAnimation
    {
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V21.EstimatedPoseAnimation old) => new EstimatedPoseAnimation
        {
            LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
        };
    }
}

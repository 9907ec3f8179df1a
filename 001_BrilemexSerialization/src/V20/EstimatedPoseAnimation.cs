/*
 * Version-20 set of per-landmark animations. Upgrade converts each V19 LandmarkAnimation in order
 * into a new array of the same length.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class EstimatedPoseAnimation {
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V19.EstimatedPoseAnimation old) {
            return new EstimatedPoseAnimation {
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Salient animation on one audio track
    /// </summary>
    /// <seealso cref="V33.SalientAnimation"/>
    public sealed class SalientAnimation {
        /// <summary>
        /// Type of the salient animation
        /// </summary>
        public SalientAnimationType Type { get; set; }
        /// <summary>
        /// Pose frame positions
        /// </summary>
        /// <seealso cref="SalientPose"/>
        [NotNull]
        public List<SalientPose> Poses { get; set; }

        /// <summary>
        /// Upgrades a V33 salient animation to V34
        /// </summary>
        /// <param name="old">V33 salient animation</param>
        /// <returns>V34 salient animation</returns>
        public static SalientAnimation Upgrade([NotNull] V33.SalientAnimation old) {
            // Type is cast by numeric value, so SalientAnimationType must match the V33 numbering.
            // Poses are upgraded in their original order and not re-sorted by frame.
            return new SalientAnimation {
                Type = (SalientAnimationType) old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
        }
    }
}

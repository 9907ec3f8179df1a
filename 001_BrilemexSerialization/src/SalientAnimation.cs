using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    /// <summary>
    /// The keyed poses for one salient region, which is body, face or one hand.
    /// </summary>
    public sealed class SalientAnimation {
        /// <summary>
        /// Salient poses.
        /// </summary>
        [NotNull]
        public List<SalientPose> Poses {get;set;}

        /// <summary>
        /// Salient type.
        /// </summary>
        public SalientRegion Type {get;set;}

        /// <summary>
        /// Convert a V46 SalientAnimation into its V9 form.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] global::Brilemex.Serialization.V46.SalientAnimation old) {
            // Type is cast by its numeric value, and the poses keep their order. A null Poses list
            // throws.
            return new SalientAnimation {
                Type = (SalientRegion) old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
        }
    }
}

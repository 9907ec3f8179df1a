using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    /// <summary>
    /// Pose estimates for a run of frames, packed into one flat buffer and split apart by the
    /// masks.
    /// </summary>
    public sealed class EstimatedMotion {
        // Sequential values which is disaggregated by mask.
        [NotNull] public double[] Values { get; set; }
        // Mask indicates the presence of human in the value.
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        /// <summary>
        /// All four arrays are reused as is, so their lengths still have to agree with each other.
        /// </summary>
        [NotNull] public static EstimatedMotion Upgrade([NotNull] V19.EstimatedMotion old) {
            return new EstimatedMotion {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
        }
    }
}

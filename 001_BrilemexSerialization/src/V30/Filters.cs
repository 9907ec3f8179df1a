using JetBrains.Annotations;

namespace Brilemex.Serialization.V30 {
    /// <summary>
    /// Keyframe reduction filter.
    /// </summary>
    public sealed class KeyframeReductionFilter {
        /// <summary>
        /// Reduction amount between 0 and 100 indicating in percentage how much should be discarded.
        /// Higher values will remove more keyframes at the risk of loosing fidelity.
        /// </summary>
        public float ReductionAmount { get; set; }
        /// <summary>
        /// Upgrade using the previous version.
        /// </summary>
        [NotNull] public static KeyframeReductionFilter Upgrade([NotNull] global::Brilemex.Serialization.V29.KeyframeReductionFilter old) => new KeyframeReductionFilter {
            ReductionAmount = old.ReductionAmount
        };
    }

    /// <summary>
    /// Applies lip-sync on the audio clip.
    /// (Must be used in conjunction with LipSync takes.)
    /// </summary>
    public sealed class LipSyncFilter {
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static LipSyncFilter Upgrade([NotNull] global::Brilemex.Serialization.V29.LipSyncFilter old) => new LipSyncFilter();
    }

    /// <summary>
    /// Applies one euro filter using a de-noising technique that adapts the cutoff frequency depending
    /// on movement speed to reduce latency.
    /// </summary>
    public sealed class OneEuroFilter {
        /// <summary>
        /// The body part to apply filtering on.
        /// </summary>
        public BodyPart BodyPart { get; set; }
        /// <summary>
        /// The frequency of the filter.
        /// </summary>
        public float Frequency { get; set; }
        /// <summary>
        /// The minimum cutoff which controls the jitter that remain when the input data is still.
        /// </summary>
        public float MinimumCutoffFrequency { get; set; }
        /// <summary>
        /// Controls how much lag is traded for jitter when movement speed increases.
        /// </summary>
        public float Beta { get; set; }
        /// <summary>
        /// Cutoff frequency used for the derivative.
        /// </summary>
        public float CutoffForDerivative { get; set; }
        /// <summary>
        /// Upgrade using the previous version.
        /// </summary>
        [NotNull] public static OneEuroFilter Upgrade([NotNull] global::Brilemex.Serialization.V29.OneEuroFilter old) => new OneEuroFilter {
            BodyPart = (BodyPart) old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative
        };
    }

    /// <summary>
    /// Attempts to remove foot sliding.
    /// </summary>
    public sealed class RemoveFootSlidingFilter {
        /// <summary>
        /// The height to consider the foot static. If value is above the threshold it's considered
        /// the foot is in the air. If value is equal or lower we are considering the foot is on the floor. 
        /// </summary>
        public float Threshold { get; set; }
        /// <summary>
        /// Distance from the floor.
        /// </summary>
        public float Offset { get; set; }
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static RemoveFootSlidingFilter Upgrade([NotNull] global::Brilemex.Serialization.V29.RemoveFootSlidingFilter old) => new RemoveFootSlidingFilter {
            Threshold = old.Threshold,
            Offset = old.Offset
        };
    }

    /// <summary>
    /// Median filter over a window of frames, useful to deal with noisy input data.
    /// </summary>
    public sealed class MedianFilter {
        /// <summary>
        /// The size of the window over time to consider when calculating the median for each key frame.
        /// </summary>
        public uint WindowSize { get; set; }
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static MedianFilter Upgrade([NotNull] global::Brilemex.Serialization.V29.MedianFilter old) => new MedianFilter {
            WindowSize = old.WindowSize
        };
    }
}

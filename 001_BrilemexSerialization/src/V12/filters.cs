/*
 * V12 forms of the per-clip filter settings, each with an Upgrade that builds it from the matching
 * V11 filter by copying its values; Clip.Upgrade maps its filter lists through these methods.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V12
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V11.KeyframeReductionFilter old)
        {
            return new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
        }
    }

    public sealed class LipSyncFilter
    {
        /// <summary>
        /// The filter carries no settings, so the old instance only selects this overload and a
        /// fresh empty filter is returned.
        /// </summary>
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V11.LipSyncFilter old)
        {
            return new LipSyncFilter();
        }
    }

    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V11.MedianFilter old)
        {
            return new MedianFilter
            {
                WindowSize = old.WindowSize
            };
        }
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }

        public float Frequency { get; set; }

        public float MinimumCutoffFrequency { get; set; }

        public float Beta { get; set; }

        public float CutoffForDerivative { get; set; }

        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V11.OneEuroFilter old)
        {
            // The explicit enum cast converts by underlying integer value, so the V11 body part
            // maps to the V12 member with the same number, and a number with no matching member
            // still converts without error.
            return new OneEuroFilter
            {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
        }
    }
}

/*
 * Upgrades one-euro filter settings by copying the frequency, minimum cutoff, beta and derivative
 * cutoff floats unchanged. BodyPart goes through an explicit cast from the V16 type rather than
 * through an Upgrade call.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class OneEuroFilter
    {
        /// <summary>
        /// Set by cast in Upgrade. If both BodyPart types are enums, the mapping goes by underlying
        /// number, so reordering members in either type would change which part an old file
        /// selects.
        /// </summary>
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        [NotNull]
        public static OneEuroFilter Upgrade(
            [NotNull] V16.OneEuroFilter old
        ) => new OneEuroFilter
        {
            BodyPart = (BodyPart) old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative,
        };
    }
}

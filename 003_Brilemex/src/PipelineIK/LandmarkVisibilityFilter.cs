/*
 * Pools landmarks across all chains by index after a visibility fill. Each landmark whose
 * visibility is above the threshold feeds the accumulator for its index. Every landmark in every
 * chain is then replaced with that accumulator's result for the chain's tracking id.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.PipelineIK {
    public sealed class LandmarkVisibilityFilter {
        private readonly float visibilityThreshold;
        
        /// <summary>
        /// The default handed to the fill step, converted once from the registry value to float.
        /// </summary>
        private readonly float visibilityFloatDefault =
            (float)ModelRegistry.DefaultVisibility;

        public LandmarkVisibilityFilter(float visibilityThreshold) {
            this.visibilityThreshold = visibilityThreshold;
        }
        
        /// <summary>
        /// The fill runs first, so the threshold pass compares the visibility values it leaves
        /// behind.
        /// </summary>
        public void FilterLandmarks([NotNull] List<JointChain> detectionResults) {
            LandmarkOperations.FillMissingVisibility(
                detectionResults,
                LandmarkList.KeypointCount,
                visibilityFloatDefault
            );
            ZeroOutLandmarkVisibility(detectionResults, visibilityThreshold);
        }
        
        // Pools the landmarks above the visibility threshold per index and writes the pooled values back.
        private static void ZeroOutLandmarkVisibility([NotNull] List<JointChain> results, float threshold) {
            // There is one accumulator per landmark index, so a chain with more than 42 landmarks
            // makes accumulators[i] throw.
            JointAccumulator[] accumulators =
                new JointAccumulator[42];
            for (int i = 0; i < accumulators.Length; i++) {
                accumulators[i] = new JointAccumulator();
            }
            
            for (int resultIndex = 0; resultIndex < results.Count; resultIndex++) {
                LandmarkList world = results[resultIndex].Landmarks;
                for (int i = 0; i < world.Count; i++) {
                    // The comparison is strict: a landmark exactly at the threshold is not pooled,
                    // but the second loop still overwrites it.
                    if (world[i].Visibility > threshold) {
                        accumulators[i].Add(results[resultIndex].TrackingId, world[i]);
                    }
                }
            }
            // Writing starts only after every chain has been pooled, so each Evaluate sees the
            // contributions of all chains.
            for (int d = 0; d < results.Count; d++) {
                LandmarkList world = results[d].Landmarks;
                for (int i = 0; i < world.Count; i++) {
                    world[i] = accumulators[i].Evaluate(results[d].TrackingId);
                }
                results[d].Landmarks = world;
            }
        }
    }
}

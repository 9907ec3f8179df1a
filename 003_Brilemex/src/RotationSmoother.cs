/*
 * Smooths a buffer of rotations in place by passing each element through its own filter, which
 * keeps its own history across calls; reset and parameter updates apply to all sixteen filters
 * together.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class RotationSmoother
    {
        readonly OneEuroFilter2[] filters;

        public RotationSmoother(float freq, float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            // Sixteen independent filters, one per buffer index, so each index keeps separate
            // smoothing state.
            filters = new OneEuroFilter2[16];
            for (int i = 0; i < filters.Length; i++)
            {
                filters[i] = new OneEuroFilter2(freq, mincutoff, beta, dcutoff);
            }
        }

        public float Value => filters[0].Value;

        public void FilterRotations(RotationBuffer<Quaternion> rotations, float scale = 1.0f, float? timestamp = null)
        {
            // Starts at index 1 and writes each filtered rotation back over its input.
            for (int i = 1; i < rotations.Count; i++)
            {
                rotations[i] = filters[i].Filter(rotations[i], scale, timestamp);
            }
        }

        public void ResetAll()
        {
            foreach (var filter in filters)
            {
                filter.Reset();
            }
        }

        public void UpdateAllParams(float freq, float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            foreach (var filter in filters)
            {
                filter.UpdateParams(freq, mincutoff, beta, dcutoff);
            }
        }
    }
}

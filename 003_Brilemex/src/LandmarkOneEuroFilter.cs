/*
 * Lets a landmark be smoothed axis by axis through three separate scalar filters. The constructor
 * and UpdateParams both give all three the same frequency and cutoff settings, so the axes are
 * always tuned alike.
 */
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// One-euro filter for a tracked landmark: X, Y and Z are each smoothed by their own
    /// <see cref="ScalarOneEuroFilter"/>, and the visibility passes through unchanged.
    /// </summary>
    public sealed class LandmarkOneEuroFilter : IOneEuroFilter<Landmark>
    {
        private readonly ScalarOneEuroFilter x;
        private readonly ScalarOneEuroFilter y;
        private readonly ScalarOneEuroFilter z;

        public LandmarkOneEuroFilter(float freq, float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            x = new ScalarOneEuroFilter(freq, mincutoff, beta, dcutoff);
            y = new ScalarOneEuroFilter(freq, mincutoff, beta, dcutoff);
            z = new ScalarOneEuroFilter(freq, mincutoff, beta, dcutoff);
        }

        /// <summary>
        /// The same scale and timestamp go to every axis, so the three axes are filtered in step
        /// for each sample.
        /// </summary>
        public Landmark Filter(Landmark value, float valueScale = 1.0f, float? timestamp = null)
        {
            value.X = x.Filter(value.X, valueScale, timestamp);
            value.Y = y.Filter(value.Y, valueScale, timestamp);
            value.Z = z.Filter(value.Z, valueScale, timestamp);
            return value;
        }

        /// <summary>
        /// All three axes get the new settings together, so they never differ from one another.
        /// </summary>
        public void UpdateParams(float freq, float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            x.UpdateParams(freq, mincutoff, beta, dcutoff);
            y.UpdateParams(freq, mincutoff, beta, dcutoff);
            z.UpdateParams(freq, mincutoff, beta, dcutoff);
        }
    }
}

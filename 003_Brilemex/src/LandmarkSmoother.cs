/*
 * Applies a one-euro style low-pass filter to a fixed set of 42 landmark positions, one call per
 * frame. Smooth keeps each landmark's filtered position, smoothed velocity and previous raw
 * position between calls, and filters x, y and z independently. Fast-moving components get a
 * higher cutoff, so they follow the input more closely. On the first call, after Reset, or when
 * the time gap falls outside (0, 0.5] seconds, the state is re-seeded and the input is returned
 * unchanged.
 */
namespace Brilemex
{
    using UnityEngine;

    /// <summary>
    /// Smooths landmark positions over time with a one-euro filter.
    /// </summary>
    public sealed class LandmarkSmoother
    {
        /// <summary>
        /// This is the base cutoff in hertz for position smoothing; Beta times the absolute
        /// smoothed velocity is added to it.
        /// </summary>
        private const float MinCutoff = 2f;
        private const float DerivativeCutoff = 1f;
        private const float Beta = 1f;
        /// <summary>
        /// A gap longer than this many seconds, or one that is not positive, restarts the filter
        /// instead of smoothing across it.
        /// </summary>
        private const float MaxDeltaTime = 0.5f;

        /// <summary>
        /// These are per-landmark state arrays indexed like the Skeleton; every smoothing call
        /// writes all three together.
        /// </summary>
        private readonly Vector3[] mDerivatives = new Vector3[42];
        private readonly Vector3[] mPreviousRaw = new Vector3[42];
        private readonly Vector3[] mFiltered = new Vector3[42];
        private float mLastTime;
        private bool mInitialized;

        public void Reset()
        {
            // Only the flag is cleared; the next Smooth call overwrites all stored state before it
            // reads any of it.
            mInitialized = false;
        }

        public Skeleton Smooth(
            Skeleton rPoints,
            float time)
        {
            float lDeltaTime = time - mLastTime;
            if (!mInitialized
                || lDeltaTime <= 0f
                || lDeltaTime > MaxDeltaTime)
            {
                // Seeding stores the current positions, so the next call measures velocity from
                // this frame and starts from zero velocity.
                for (int lIndex = 0; lIndex < 42; lIndex++)
                {
                    mPreviousRaw[lIndex] = mFiltered[lIndex] = rPoints[lIndex].Position;
                    mDerivatives[lIndex] = Vector3.zero;
                }

                mLastTime = time;
                mInitialized = true;
                return rPoints;
            }

            // The velocity blend weight depends only on the time step, so every landmark and
            // component shares it.
            float lCutoffDerivative = Alpha(DerivativeCutoff, lDeltaTime);

            for (int lIndex = 0; lIndex < 42; lIndex++)
            {
                Landmark lPoint = rPoints[lIndex];
                Vector3 lRaw = lPoint.Position;
                Vector3 lPreviousFilteredValue = mFiltered[lIndex];
                Vector3 lPreviousFilteredDerivative = mDerivatives[lIndex];

                for (int lComponent = 0; lComponent < 3; lComponent++)
                {
                    // Velocity is measured from the previous raw sample, not the previous filtered
                    // value, and is then exponentially smoothed.
                    float lRawDerivative = (lRaw[lComponent] - mPreviousRaw[lIndex][lComponent]) / lDeltaTime;
                    lPreviousFilteredDerivative[lComponent] += lCutoffDerivative * (lRawDerivative - lPreviousFilteredDerivative[lComponent]);

                    // With dt = 1/30 s and a smoothed velocity of 0, lCutoff is 2 and Alpha gives
                    // about 0.295, so the value moves about 30% of the way toward the raw sample;
                    // a larger velocity raises both the cutoff and the response.
                    float lCutoff = MinCutoff
                        + Beta * Mathf.Abs(lPreviousFilteredDerivative[lComponent]);
                    float lResponse = Alpha(lCutoff, lDeltaTime);
                    lPreviousFilteredValue[lComponent] += lResponse * (lRaw[lComponent] - lPreviousFilteredValue[lComponent]);
                }

                mDerivatives[lIndex] = lPreviousFilteredDerivative;
                mFiltered[lIndex] = lPreviousFilteredValue;
                mPreviousRaw[lIndex] = lRaw;

                // The filtered position is written back into the caller's skeleton, and the
                // Landmark's other fields are kept.
                lPoint.Position = lPreviousFilteredValue;
                rPoints[lIndex] = lPoint;
            }

            mLastTime = time;
            return rPoints;
        }

        /// <summary>
        /// Turns a cutoff frequency into a smoothing weight in (0, 1) for the given step; for
        /// cutoff 1 and dt 1/30 s, the time constant is about 0.159 and the weight is about 0.173.
        /// </summary>
        private static float Alpha(float cutoff, float deltaTime)
        {
            float lTimeConstant = 1f / (2f * Mathf.PI * cutoff);
            return 1f / (1f + lTimeConstant / deltaTime);
        }
    }
}

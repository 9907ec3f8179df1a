/*
 * Holds the last known rotation and can smooth it with a quaternion filter whose parameters come
 * from Settings at construction.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class PoseSmoother
    {
        private readonly OneEuroFilterQuaternionSingle filter;
        private Quaternion? previousValue;

        public PoseSmoother(Timebase frameRate)
        {
            filter = new OneEuroFilterQuaternionSingle(
                frameRate: frameRate.AsFloat(),
                minCutoff: Settings.SmoothWristsMinCutoff,
                beta: Settings.SmoothWristsBeta,
                derivateCutoff: Settings.SmoothWristsDcutoff);
        }

        public Quaternion Smooth(Quaternion? v0, Quaternion v, float? a)
        {
            // v only seeds the held value on the first call; after that a non-null v0 replaces it
            // and a null v0 repeats the last value.
            previousValue ??= v;
            if (v0 is { } v2)
            {
                previousValue = v2;
            }

            Quaternion result = previousValue.Value;
            // This flag is read on every call, so a change takes effect at once, while the filter
            // parameters stay fixed.
            if (Settings.SmoothWrists)
            {
                result = filter.Filter(result, 1.0f, a);
            }

            return result;
        }
    }
}

using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// 1€ filter for a rotation sampled at given times (<see cref="MotionBaker"/>): a
    /// <see cref="OneEuroRotationFilter"/> at 30 Hz whose rate follows the timestamps.
    /// </summary>
    public sealed class OneEuroFilterRotation
    {
        readonly OneEuroRotationFilter filter;

        public OneEuroFilterRotation(float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            filter = new OneEuroRotationFilter(30f, mincutoff, beta, dcutoff);
        }

        public Quaternion Filter(float time, Quaternion rotation) => filter.Filter(rotation, 1f, null, time);
    }
}

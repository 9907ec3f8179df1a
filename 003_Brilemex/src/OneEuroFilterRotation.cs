using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// 1€ filter for a rotation: each quaternion component goes through its own scalar filter at
    /// the given time, kept in the previous output's hemisphere, and the result is normalized.
    /// </summary>
    public sealed class OneEuroFilterRotation
    {
        readonly ScalarOneEuroFilter[] components = new ScalarOneEuroFilter[4];
        Quaternion? previous;

        public OneEuroFilterRotation(float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            for (int i = 0; i < components.Length; i++)
            {
                components[i] = new ScalarOneEuroFilter(30f, mincutoff, beta, dcutoff);
            }
        }

        public Quaternion Filter(float time, Quaternion rotation)
        {
            // q and -q are the same rotation; flip to the side of the last output so the
            // components don't jump across zero.
            if (previous.HasValue && Quaternion.Dot(previous.Value, rotation) < 0f)
            {
                rotation = new Quaternion(-rotation.x, -rotation.y, -rotation.z, -rotation.w);
            }
            var filtered = new Quaternion(
                components[0].Filter(rotation.x, 1f, time),
                components[1].Filter(rotation.y, 1f, time),
                components[2].Filter(rotation.z, 1f, time),
                components[3].Filter(rotation.w, 1f, time));
            filtered.Normalize();
            previous = filtered;
            return filtered;
        }
    }
}

/*
 * Smooths struct samples one at a time, and UpdateParams retunes the frequency, cutoff and beta.
 */
using UnityEngine;

namespace Brilemex
{
    public interface IOneEuroFilter<T> where T : struct
    {
        T Filter(T value, float valueScale = 1.0f, float? timestamp = null);

        void UpdateParams(float freq, float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f);
    }
}

using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Exponential smoothing: result = alpha * value + (1 - alpha) * previous result. With alpha
    /// 0.25, a previous result of 10 and an input of 14, the result is 11.
    /// </summary>
    public sealed class LowPassFilter
    {
        /*     3.2.6   LOWPASS     */

        /* last unfiltered value */
        float y = 0.0f;
        float hatx;
        float alpha; // between 0 and 1. The smaller the value, the more it tends to filter the input as it is considered as noise. When it equals 1 the value is not considered as noise and will not be filtered
        bool isInit = false;

        public LowPassFilter(float alpha, float initval = 0.0f)
        {
            hatx = initval;
            y = initval;
            SetAlpha(alpha);
            isInit = false;
        }

        public float Filter(float value)
        {
            float result;
            // The first sample after construction or Reset passes through unchanged, so initval
            // and the zeroed state never reach the output.
            if (isInit) {
                result = alpha * value + (1 - alpha) * hatx;
            } else {
                result = value;
                isInit = true;
            }
            y = value;
            hatx = result;
            return result;
        }

        public float FilterWithAlpha(float value, float alpha)
        {
            SetAlpha(alpha);
            return Filter(value);
        }

        public bool HasLastValue()
        {
            return isInit;
        }

        public float GetLastRawValue()
        {
            return y;
        }

        public void Reset()
        {
            y = hatx = 0.0f;
            isInit = false;
        }

        /// <summary>
        /// An out-of-range alpha is logged and ignored, and the previous alpha stays.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            if (alpha <= 0.0f || alpha > 1.0f) {
                Debug.LogError(string.Format("alpha should be in (0.0., 1.0] Value = {0}", alpha));
                return;
            }

            this.alpha = alpha;
        }
    }
}

using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Low-pass filter whose cutoff rises with the estimated speed of the input: slow changes get
    /// heavy smoothing, fast ones get little lag.
    /// </summary>
    public sealed class ScalarOneEuroFilter : IOneEuroFilter<float>
    {
        public float PreviousValue { get; private set; }

        readonly LowPassFilter dxfilt;
        readonly LowPassFilter xfilt;
        float rate;
        float mincutoff;
        float beta;
        float dcutoff;
        float? lastCallTimestamp;
        float _value;

        public ScalarOneEuroFilter(float freq, float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            UpdateFrequency(freq);
            UpdateMinCutOff(mincutoff);
            UpdateBeta(beta);
            UpdateDerivateCutOff(dcutoff);
            xfilt = new LowPassFilter(Alpha(this.mincutoff), 0.0f);
            dxfilt = new LowPassFilter(Alpha(this.dcutoff), 0.0f);
            lastCallTimestamp = -1;
            Value = 0;
            PreviousValue = Value;
        }

        public float Value
        {
            get => _value;
            private set => _value = value;
        }

        public float Filter(float value, float scale = 1.0f, float? timestamp = null)
        {
            // A NaN input or scale is dropped: state is untouched and the last output is returned.
            if (float.IsNaN(value) || float.IsNaN(scale))
            {
                return Value;
            }
            PreviousValue = Value;
            // update the sampling frequency based on timestamps
            if (lastCallTimestamp.HasValue && timestamp.HasValue)
            {
                rate = 1.0f / (timestamp.GetValueOrDefault() - lastCallTimestamp.GetValueOrDefault());
            }

            lastCallTimestamp = timestamp;
            // estimate the current variation per second
            var dvalue = xfilt.HasLastValue() ? (value - xfilt.GetLastRawValue()) * scale * rate : 0.0f;
            // The derivative is smoothed at the fixed dcutoff before it drives the cutoff below.
            var edvalue = dxfilt.FilterWithAlpha(dvalue, Alpha(dcutoff));
            // use it to update the cutoff frequency
            var cutoff = mincutoff + beta * Mathf.Abs(edvalue);
            Value = xfilt.FilterWithAlpha(value, Alpha(cutoff));
            return Value;
        }

        /// <summary>
        /// Value and PreviousValue keep their last outputs until the next Filter call.
        /// </summary>
        public void Reset()
        {
            xfilt.Reset();
            dxfilt.Reset();
            lastCallTimestamp = -1;
        }

        /// <summary>
        /// A non-positive freq, mincutoff or dcutoff is logged and the old value kept.
        /// </summary>
        public void UpdateParams(float freq, float mincutoff = 1.0f, float beta = 0.0f, float dcutoff = 1.0f)
        {
            UpdateFrequency(freq);
            UpdateMinCutOff(mincutoff);
            UpdateBeta(beta);
            UpdateDerivateCutOff(dcutoff);
            xfilt.SetAlpha(Alpha(this.mincutoff));
            dxfilt.SetAlpha(Alpha(this.dcutoff));
        }

        /* returns the alpha parameter of the filter */
        float Alpha(float cutoff)
        {
            /* helper variable used to compute the alpha parameter of the1€ filter*/
            var te = 1.0f / rate;
            /*
             *  te : sampling period
             *  cutoff : cutoff frequency
             *  computes tau, used for computing alpha of the 1€ filter
             *  uses following constants : PI & 2
             */
            var tau = 1.0f / (2 * Mathf.PI * cutoff);
            // With rate 60 and cutoff 1: te is 0.0167, tau is 0.159 and alpha is about 0.095. A
            // higher cutoff pushes alpha toward 1.
            return 1.0f / (1.0f + tau / te);
        }

        void UpdateBeta(float b)
        {
            /* scales the new cutoff frequency */
            beta = b;
        }

        void UpdateDerivateCutOff(float value)
        {
            /* sets the dcutoff parameter: derivate cutoff frequency */
            if (value <= 0)
            {
                Debug.LogError("dcutoff should be > 0");
                return;
            }

            dcutoff = value;
        }

        /* changes initial parameters of 1€ filter */
        void UpdateFrequency(float value)
        {
            /* sets the rate parameter (fps: sampling frequency parameter) */
            if (value <= 0)
            {
                Debug.LogError("freq should be > 0");
                return;
            }

            rate = value;
        }

        void UpdateMinCutOff(float value)
        {
            /* sets the mincutoff parameter: minimum cutoff frequency */
            if (value <= 0)
            {
                Debug.LogError("mincutoff should be > 0");
                return;
            }

            mincutoff = value;
        }
    }
}

/*
 * Wraps another progress sink and forwards only values at or above the last forwarded one, so
 * reported progress never moves backward.
 */
using System;

namespace Brilemex
{
    public sealed class MonotonicProgress : IProgress<float>
    {
        private readonly IProgress<float> target;
        private readonly object lockObject = new object();
        private float lastValue = 0;

        public MonotonicProgress(IProgress<float> target)
        {
            this.target = target;
        }

        public void Report(float value)
        {
            // The lock makes the compare and the update one step when reports arrive on several
            // threads.
            lock (lockObject)
            {
                if (value < lastValue)
                {
                    return;
                }

                lastValue = value;
                target.Report(value);
            }
        }
    }
}

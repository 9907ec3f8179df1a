using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Rejects a reference-type sample when it moved too far from any of the last windowSize
    /// accepted samples. The allowed distance grows linearly with age: the sample i steps back may
    /// be up to maxMovementPerStep * i away.
    /// </summary>
    public abstract class ReferenceSpikeFilter<T> where T : class
    {
        private readonly double maxMovementPerStep;
        private readonly List<T> previousValues;
        private readonly int windowSize;

		protected ReferenceSpikeFilter(double maxMovementPerStep, int windowSize = 5)
        {
            if (windowSize < 1)
                throw new ArgumentOutOfRangeException(nameof(windowSize));

            if (maxMovementPerStep <= 0)
                throw new ArgumentOutOfRangeException(nameof(maxMovementPerStep));

            this.windowSize = windowSize;
            this.maxMovementPerStep = maxMovementPerStep;
            this.previousValues = new List<T>(windowSize);
        }

		protected abstract double Movement(T from, T to);

        public T Filter(T input)
        {
            var isInputValid = true;
            //if current input exceeds previous input by more than the threshold then set invalid to true.
            if (input != null)
            {
	            //input is valid. Lets check to see if set is valid.
	            for (var i = 1; i <= windowSize && isInputValid; i++)
	            {
		            // With fewer stored samples than the window, only the available ones are
		            // compared; the first sample is always accepted.
		            if (this.previousValues.Count >= i)
		            {
			            var prev = this.previousValues[this.previousValues.Count - i];
			            // Rejected frames are stored as null and skipped, so comparisons reach
			            // past gaps to older valid samples with a proportionally larger threshold.
			            if (prev != null)
			            {
				            // Example: maxMovementPerStep 0.1, the valid sample three steps back
				            // may be at most 0.3 away.
				            var moveThreshold = maxMovementPerStep * i;
				            if (Movement(prev, input) > moveThreshold)
				            {
					            // current data movement makes all data invalid
					            // set input to null and move.
					            isInputValid = false;
				            }
			            }
		            }
	            }
            }
            else
            {
	            isInputValid = false;
            }

			//remove obsolete entries and create a new one
            if (this.previousValues.Count == this.windowSize)
                this.previousValues.RemoveAt(0);
            
            // Rejected and null inputs still take a slot, so a run of rejections eventually
            // empties the window and the next input is accepted unconditionally.
            this.previousValues.Add(isInputValid ? input : default(T));

            if (isInputValid == false)
            {
	            // return default no matter what since one of the frames is invalid
	            return  default(T);
            }
            // return input
            return input;
        }
    }
    
    /// <summary>
    /// Same window rule as ReferenceSpikeFilter for value types, using null for missing or rejected
    /// samples.
    /// </summary>
    public abstract class ValueSpikeFilter<T> where T : struct
    {
        private readonly double maxMovementPerStep;
        private readonly List<T?> previousValues;
        private readonly int windowSize;

	    protected ValueSpikeFilter(double maxMovementPerStep, int windowSize = 5)
        {
            if (windowSize < 1)
                throw new ArgumentOutOfRangeException(nameof(windowSize));

            if (maxMovementPerStep <= 0)
                throw new ArgumentOutOfRangeException(nameof(maxMovementPerStep));

            this.windowSize = windowSize;
            this.maxMovementPerStep = maxMovementPerStep;
            this.previousValues = new List<T?>(windowSize);
        }

		protected abstract double Movement(T from, T to);

        public T? Filter(T? maybeInput)
        {
            var isInputValid = true;
            //if current input exceeds previous input by more than the threshold then set invalid to true.
            if (maybeInput != null)
            {
	            //input is valid. Lets check to see if set is valid.
	            var input = (T)maybeInput;

	            for (var i = 1; i <= windowSize && isInputValid; i++)
	            {
		            if (this.previousValues.Count >= i)
		            {
			            var maybePrev = this.previousValues[this.previousValues.Count - i];
			            if (maybePrev is T prev)
			            {
				            var moveThreshold = maxMovementPerStep * i;
				            if (Movement(prev, input) > moveThreshold)
				            {
					            // current data movement makes all data invalid
					            // set input to null and move.
					            isInputValid = false;
				            }
			            }
		            }
	            }
            }
            else
            {
	            isInputValid = false;
            }

			//remove obsolete entries and create a new one
            if (this.previousValues.Count == this.windowSize)
                this.previousValues.RemoveAt(0);
            
            this.previousValues.Add(isInputValid ? maybeInput : null);

            return isInputValid ? maybeInput : null;
        }
    }

    public sealed class PositionSpikeFilter : ValueSpikeFilter<Vector3>
	{
		public PositionSpikeFilter(double maxMovementPerStep, int windowSize = 5)
			: base(maxMovementPerStep, windowSize)
		{ }

		protected override double Movement(Vector3 from, Vector3 to)
		{
			return Vector3.Distance(from, to);
		}
	}

	public sealed class RotationSpikeFilter : ValueSpikeFilter<Quaternion>
	{
		public RotationSpikeFilter(double maxMovementPerStep, int windowSize = 5)
			: base(maxMovementPerStep, windowSize)
		{ }

		protected override double Movement(Quaternion from, Quaternion to)
		{
			// Quaternion.Angle is in degrees, so maxMovementPerStep for this filter is degrees per
			// step.
			return Quaternion.Angle(from, to);
		}
	}

	public sealed class SequenceRotationSpikeFilter : ReferenceSpikeFilter<RotationBuffer<Quaternion>>
	{
		public SequenceRotationSpikeFilter(double maxMovementPerStep, int windowSize = 5)
			: base(maxMovementPerStep, windowSize)
		{ }

		/// <summary>
		/// Uses the largest per-element angle in degrees; index 0 is skipped and both buffers must
		/// hold at least from.Count elements.
		/// </summary>
		protected override double Movement(RotationBuffer<Quaternion> from, RotationBuffer<Quaternion> to)
		{
			var maxAngle = 0f;
			for (var i = 1; i < from.Count; i++)
			{
				var angleDifference = Quaternion.Angle(from[i], to[i]);
				if (angleDifference > maxAngle)
				{
					maxAngle = angleDifference;
				}
			}

			return maxAngle;
		}
	}
}

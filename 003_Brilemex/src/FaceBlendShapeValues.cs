/*
 * Stores an optional float weight for each blend shape. It uses two parallel arrays sized by
 * BlendShapeTables.Count and indexed by the enum's integer value, so an unset slot is told apart
 * from one set to zero.
 */
using JetBrains.Annotations;
using Brilemex.Serialization;

namespace Brilemex
{
    public sealed class FaceBlendShapeValues
    {
        /// <summary>
        /// Marks which slots hold a value, and Reset clears it together with values.
        /// </summary>
        [NotNull]
        private readonly bool[] hasValues = new bool[BlendShapeTables.Count];

        [NotNull]
        private readonly float[] values = new float[BlendShapeTables.Count];

        public void Reset()
        {
            for (var i = 0; i < BlendShapeTables.Count; i += 1)
            {
                hasValues[i] = false;
                values[i] = 0;
            }
        }

        /// <summary>
        /// A location whose integer value falls outside the arrays throws IndexOutOfRangeException
        /// here and in every other accessor.
        /// </summary>
        public bool HasValue(FaceBlendShape location) => hasValues[(int) location];

        /// <summary>
        /// The slot counts as set even when value is 0.
        /// </summary>
        public void SetValue(FaceBlendShape location, float value)
        {
            hasValues[(int) location] = true;
            values[(int) location] = value;
        }

        public bool TryGetValue(FaceBlendShape location, out float value)
        {
            if (hasValues[(int) location])
            {
                value = values[(int) location];
                return true;
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Unlike TryGetValue, which reports 0 and false for an unset slot, this throws.
        /// </summary>
        public float GetValue(FaceBlendShape location)
        {
            if (!hasValues[(int) location])
            {
                throw new System.ArgumentException("Blend shape does not have a value.", nameof(location));
            }

            return values[(int) location];
        }
    }
}

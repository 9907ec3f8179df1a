/*
 * Per-frame filters for tracked pose data, each built for a fixed frame rate: one for a single
 * optional wrist rotation, one for a whole Skeleton, and one for a buffer of finger rotations. The
 * rotation filters reject spikes first and then apply One Euro smoothing. A Settings flag read on
 * every call switches each stage on or off. Tuning values are read once in the constructors, so
 * changing them needs new instances.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class RotationFilter
    {
        private readonly RotationSpikeFilter _spikeFilter;
        private readonly OneEuroRotationFilter _smoothingFilter;

        public RotationFilter(Timebase frameRate)
        {
            _smoothingFilter = new OneEuroRotationFilter(frameRate.AsFloat(), (float)Settings.SmoothWristsMinCutoff, (float)Settings.SmoothWristsBeta, (float)Settings.SmoothWristsDcutoff);
            // Turns the per-second limit into a per-frame one. For example, 300 per second at 30
            // fps allows 10 per frame.
            double maxDelta = (float)Settings.MaxWristMovementPerSecond / frameRate.AsDouble();
            _spikeFilter = new RotationSpikeFilter(maxDelta, 5);
        }

        public Quaternion? FilterRotation(Quaternion? rotation, float? beta)
        {
            if ((bool)Settings.FilterWrists)
            {
                // The spike stage runs first and may return null, so smoothing only runs on its
                // output when a rotation is present.
                rotation = _spikeFilter.Filter(rotation);
            }

            if ((bool)Settings.SmoothWrists && rotation.HasValue)
            {
                rotation = _smoothingFilter.Filter(rotation.Value, 1f, beta);
            }

            return rotation;
        }
    }

    public sealed class BodyProportionFilter
    {
        private readonly JointFilter[] _jointFilters;

        public BodyProportionFilter(Timebase frameRate)
        {
            // There is one filter per joint slot, so body.Count must not go above 42.
            _jointFilters = new JointFilter[42];
            for (int i = 0; i < _jointFilters.Length; i++)
            {
                _jointFilters[i] = new JointFilter(frameRate.AsFloat(), 0.9f, 0.6f, 1f);
            }
        }

        public Skeleton ApplyFilters(Skeleton body, float beta)
        {
            if (!body.ContainsPerson())
            {
                throw new System.ArgumentException("body");
            }

            if (!(bool)Settings.SmoothBody)
            {
                return body;
            }
            
            // Scale is taken from this frame's limb lengths before any joint changes, and every
            // joint is filtered with it.
            float scale = EstimateBodyScale(body);

            for (int i = 0; i < body.Count; i++)
            {
                // Each index keeps its own filter state, so a joint must stay at the same index
                // from frame to frame.
                body[i] = _jointFilters[i].Filter(body[i], scale, beta);
            }

            return body;
        }

        /// <summary>
        /// Averages eight segment lengths (each forearm, upper arm, shin and thigh) and returns the
        /// reciprocal of a fixed multiple of that mean, so larger bodies get smaller scales. With
        /// every length 0.25, the mean is 0.25 and the result is about 1.365. If the mean is 0,
        /// float division gives infinity.
        /// </summary>
        public static float EstimateBodyScale(Skeleton body)
        {
            float b = (body[UnityEngine.HumanBodyBones.LeftHand].Position - 
                        body[UnityEngine.HumanBodyBones.LeftLowerArm].Position).magnitude;
            float c = (body[UnityEngine.HumanBodyBones.RightHand].Position - 
                        body[UnityEngine.HumanBodyBones.RightLowerArm].Position).magnitude;
            float d = (body[UnityEngine.HumanBodyBones.LeftLowerArm].Position - 
                        body[UnityEngine.HumanBodyBones.LeftUpperArm].Position).magnitude;
            float e = (body[UnityEngine.HumanBodyBones.RightLowerArm].Position - 
                        body[UnityEngine.HumanBodyBones.RightUpperArm].Position).magnitude;
            float f = (body[UnityEngine.HumanBodyBones.LeftFoot].Position - 
                        body[UnityEngine.HumanBodyBones.LeftLowerLeg].Position).magnitude;
            float g = (body[UnityEngine.HumanBodyBones.RightFoot].Position - 
                        body[UnityEngine.HumanBodyBones.RightLowerLeg].Position).magnitude;
            float h = (body[UnityEngine.HumanBodyBones.LeftLowerLeg].Position - 
                        body[UnityEngine.HumanBodyBones.LeftUpperLeg].Position).magnitude;
            float i = (body[UnityEngine.HumanBodyBones.RightLowerLeg].Position - 
                        body[UnityEngine.HumanBodyBones.RightUpperLeg].Position).magnitude;
            
            float j = b / 8f + c / 8f + d / 8f + e / 8f + f / 8f + g / 8f + h / 8f + i / 8f;
            return 1f / (2.9298482f * j);
        }
    }

    public sealed class OrientationFilter
    {
        private readonly SequenceRotationSpikeFilter _spikeFilter;
        private readonly OneEuroRotationBufferFilter _smoothingFilter;

        public OrientationFilter(Timebase frameRate)
        {
            _smoothingFilter = new OneEuroRotationBufferFilter(frameRate.AsFloat(), (float)Settings.SmoothFingersMinCutoff, (float)Settings.SmoothFingersBeta, (float)Settings.SmoothFingersDcutoff);
            double maxDelta = (float)Settings.MaxFingerMovementPerSecond / frameRate.AsDouble();
            _spikeFilter = new SequenceRotationSpikeFilter(maxDelta, 5);
        }

        public RotationBuffer<UnityEngine.Quaternion> FilterOrientation(RotationBuffer<UnityEngine.Quaternion> rotations, float? beta)
        {
            if ((bool)Settings.FilterFingers)
            {
                rotations = _spikeFilter.Filter(rotations);
            }

            // The smoothing call's return value is not assigned. What is returned is the spike
            // stage's buffer, or the input buffer when that stage is off.
            if ((bool)Settings.SmoothFingers && rotations != null)
            {
                _smoothingFilter.Filter(rotations, 1f, beta);
            }
            
            return rotations;
        }
    }
}

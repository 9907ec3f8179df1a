using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// 1€ smoothing of one tracked joint (<see cref="BodyProportionFilter"/>): the landmark goes
    /// through a <see cref="LandmarkOneEuroFilter"/> whose beta is the one given with each sample.
    /// </summary>
    public sealed class JointFilter
    {
        private readonly LandmarkOneEuroFilter filter;
        private readonly float freq, mincutoff, dcutoff;

        public JointFilter(float freq, float mincutoff, float beta, float dcutoff)
        {
            (this.freq, this.mincutoff, this.dcutoff) = (freq, mincutoff, dcutoff);
            filter = new LandmarkOneEuroFilter(freq, mincutoff, beta, dcutoff);
        }

        public Landmark Filter(Landmark value, float scale, float beta)
        {
            filter.UpdateParams(freq, mincutoff, beta, dcutoff);
            return filter.Filter(value, scale);
        }
    }

    /// <summary>
    /// 1€ smoothing of a rotation (<see cref="RotationFilter"/>): each quaternion component has its
    /// own scalar filter, the input is kept in the last output's hemisphere and the result is
    /// normalized. A beta given with a sample replaces the configured one; a timestamp sets the
    /// sampling rate from the time since the last sample.
    /// </summary>
    public sealed class OneEuroRotationFilter
    {
        private readonly ScalarOneEuroFilter[] components = new ScalarOneEuroFilter[4];
        private readonly float freq, mincutoff, beta, dcutoff;
        private Quaternion? previous;

        public OneEuroRotationFilter(float freq, float mincutoff, float beta, float dcutoff)
        {
            (this.freq, this.mincutoff, this.beta, this.dcutoff) = (freq, mincutoff, beta, dcutoff);
            for (int i = 0; i < components.Length; i++)
                components[i] = new ScalarOneEuroFilter(freq, mincutoff, beta, dcutoff);
        }

        public Quaternion Filter(Quaternion rotation, float scale, float? beta, float? timestamp = null)
        {
            foreach (var component in components)
                component.UpdateParams(freq, mincutoff, beta ?? this.beta, dcutoff);
            // q and -q are the same rotation; flipping to the last output's side keeps the
            // components from jumping across zero.
            if (previous.HasValue && Quaternion.Dot(previous.Value, rotation) < 0f)
                rotation = new Quaternion(-rotation.x, -rotation.y, -rotation.z, -rotation.w);
            var filtered = new Quaternion(components[0].Filter(rotation.x, scale, timestamp), components[1].Filter(rotation.y, scale, timestamp),
                components[2].Filter(rotation.z, scale, timestamp), components[3].Filter(rotation.w, scale, timestamp));
            filtered.Normalize();
            previous = filtered;
            return filtered;
        }
    }

    /// <summary>
    /// 1€ smoothing of a hand's bone rotations in place (<see cref="OrientationFilter"/>), one
    /// <see cref="OneEuroRotationFilter"/> a bone.
    /// </summary>
    public sealed class OneEuroRotationBufferFilter
    {
        private readonly OneEuroRotationFilter[] bones = new OneEuroRotationFilter[HandBones.BoneCount];

        public OneEuroRotationBufferFilter(float freq, float mincutoff, float beta, float dcutoff)
        {
            for (int i = 0; i < bones.Length; i++)
                bones[i] = new OneEuroRotationFilter(freq, mincutoff, beta, dcutoff);
        }

        public RotationBuffer<Quaternion> Filter(RotationBuffer<Quaternion> rotations, float scale, float? beta)
        {
            for (int i = 0; i < rotations.Count; i++)
                rotations[i] = bones[i].Filter(rotations[i], scale, beta);
            return rotations;
        }
    }
}

using System;
using System.Collections.Generic;

using UnityEngine;

namespace Brilemex
{
    /// <summary>
    ///     A single quaternion animation-clip that can be sampled at any point within its duration.
    /// </summary>
    public sealed class PoseSequence
    {
        /// <summary>
        ///     Constructs an empty animation clip.
        /// </summary>
        /// <param name="frameRate">
        ///     The target frame-rate for sampling.
        /// </param>
        public PoseSequence(Timebase frameRate) : this(frameRate, new List<(int, RotationBuffer<Quaternion>)>())
        {
        }

        /// <summary>
        ///     Constructs an animation clip from its poses, sorting its poses by frame index.
        /// </summary>
        /// <param name="poses">
        ///     The clip's keyframes.
        /// </param>
        /// <param name="frameRate">
        ///     The target frame-rate for sampling.
        /// </param>
        public PoseSequence(Timebase frameRate, List<(int FrameIndex, RotationBuffer<Quaternion> Pose)> poses)
        {
            // The caller's list is sorted in place and kept as the backing store, not copied, so
            // the caller's later changes to it show up here. Every lookup below relies on this
            // frame order.
            poses.Sort(TimeComparer);
            _frameRate = frameRate;
            _poses = poses;
        }

        /// <summary>
        ///     Returns the animation clip's frame count.
        /// </summary>
        public int FrameCount
        {
            get
            {
                if (_poses.Count <= 0)
                {
                    return 0;
                }

                // The poses are sorted, so the last entry holds the highest frame index.
                var lastIndex = _poses[_poses.Count - 1];

                // The count runs from frame 0 through the last key. A single key at frame 29 gives
                // 30 frames, even when earlier frames have no keys.
                return lastIndex.Item1 + 1;
            }
        }

        /// <summary>
        ///     Returns the animation clip's duration.
        /// </summary>
        public float Duration
        {
            get
            {
                // This is the count converted by the frame rate. With no poses, the count is 0.
                return FrameRate.FramesToSeconds(FrameCount);
            }
        }

        /// <summary>
        ///     Returns the animation clip's frame rate.
        /// </summary>
        public Timebase FrameRate
        {
            get { return _frameRate; }
        }

        private IReadOnlyList<(int FrameIndex, RotationBuffer<Quaternion> Pose)> Poses
        {
            get { return _poses; }
        }

        /// <summary>
        ///     Inserts a key-frame into the animation-clip.
        /// </summary>
        public void AddPose((int Frame, RotationBuffer<Quaternion> Pose) key)
        {
            // BinarySearch returns the bitwise complement of the insertion point when the frame is
            // absent. For example, with frames 0, 10 and 20, adding frame 15 yields ~2, so the key
            // lands between 10 and 20 and order is kept.
            var index = _poses.BinarySearch(key, TimeComparer);

            // Insert
            if (index < 0)
            {
                _poses.Insert(~index, key);
                return;
            }

            // A frame that already has a key has its pose replaced, so each frame index appears at
            // most once.
            _poses[index] = key;
        }

        /// <summary>
        ///     Samples the animation-clip at the specified position.
        /// </summary>
        public RotationBuffer<Quaternion> GetPose(double time)
        {
            // An empty clip yields null rather than a pose, so callers must check for it.
            if (_poses.Count < 1)
            {
                return null;
            }

            // Interpolate
            for (var i = 0; i < _poses.Count; i++)
            {
                // Frame indices are ints and time is a double, so only whole-number times can hit
                // this exact match.
                if (_poses[i].Item1 == time)
                {
                    // We have a matching key-frame
                    return _poses[i].Item2;
                }

                // The first key past the time bounds the blend. A time before the first key
                // returns that first pose unchanged.
                if (_poses[i].Item1 > time)
                {
                    // We previously found the earliest time after our timestamp
                    // Time: is now greater than our specified time.

                    if (i == 0)
                    {
                        // It's the first element, so just return it
                        return _poses[i].Item2;
                    }
                    else
                    {
                        // Inbetween, so interpolate using the recent elements
                        return Interpolate(_poses[i - 1], _poses[i], time);
                    }
                }
            }

            // We never found an element at/after the time, so return the last one
            return _poses[_poses.Count - 1].Item2;
        }

        /// <summary>Samples the animation-clip at the specified time.</summary>
        public bool TryGetPoseAtTime(float time, out RotationBuffer<Quaternion> result)
        {
            // The time is rounded to a frame, and only a key stored at exactly that frame
            // succeeds. No blending happens here, unlike GetPose.
            return TryGetFramePose(FrameRate.RoundToFrames(time), out result);
        }

        /// <summary>Samples the animation-clip at the specified index.</summary>
        public bool TryGetFramePose(int index, out RotationBuffer<Quaternion> result)
        {
            result = null;

            // Exact match
            var foundIndex = _poses.BinarySearch((index, null), TimeComparer);

            // Return
            if (foundIndex >= 0)
            {
                result = _poses[foundIndex].Pose;
                return true;
            }

            return false;
        }

        private static RotationBuffer<Quaternion> Interpolate((int TimeStamp, RotationBuffer<Quaternion> Pose) a, (int TimeStamp, RotationBuffer<Quaternion> Pose) b, double time)
        {
            var result = new RotationBuffer<Quaternion>();

            for (var i = 0; i < result.Count; i++)
            {
                // This gives the fraction of the way from a to b. For example, keys at frames 10
                // and 20 sampled at 12.5 give 0.25.
                var timeBetweenKeyframes = DoubleExtensions.InverseLerp(time, a.TimeStamp, b.TimeStamp);
                // Each element is blended independently with Quaternion.Lerp, index by index
                // across both poses.
                result[i] = Quaternion.Lerp(a.Pose[i], b.Pose[i], (float) timeBetweenKeyframes);
            }

            return result;
        }

        private static readonly PoseTimeComparer TimeComparer =
            new PoseTimeComparer();

        private readonly List<(int FrameIndex, RotationBuffer<Quaternion> Pose)> _poses;
        private readonly Timebase _frameRate;

        private sealed class PoseTimeComparer : IComparer<(int FrameIndex, RotationBuffer<Quaternion> Pose)>
        {
            public int Compare((int FrameIndex, RotationBuffer<Quaternion> Pose) a, (int FrameIndex, RotationBuffer<Quaternion> Pose) b)
            {
                // Ordering uses the frame index only; the pose never affects sort or search.
                return a.FrameIndex.CompareTo(b.FrameIndex);
            }
        }
    }
}

/*
 * Holds keyframes ordered by frame number, each with two optional rotation buffers, one per
 * channel. AddOrReplace keeps that order, and FrameCount and TryGetRotations depend on it.
 * Conversion to and from FingerPoses turns a missing buffer into an invalid IsohandPose and back.
 * SplitChannels copies each channel's non-null buffers into its own PoseSequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex {
    public sealed class PoseSequence2 {
        public PoseSequence2(Timebase frameRate) : this(frameRate, new List<(int, RotationBuffer<Quaternion>?, RotationBuffer<Quaternion>?)>()) { }

        /// <summary>
        /// The list is stored by reference, not copied, and is expected to be sorted ascending by
        /// frame, so later AddOrReplace calls also change the caller's list.
        /// </summary>
        public PoseSequence2(Timebase frameRate, List<(int, RotationBuffer<Quaternion>?, RotationBuffer<Quaternion>?)> poses) {
            this.frameRate = frameRate;
            this.poses = poses;
        }
        
        /// <summary>
        /// One past the last keyframe's frame, e.g. keyframes at 0 and 9 give 10.
        /// </summary>
        public int FrameCount => poses.Count == 0 ? 0 : poses[^1].Item1 + 1;

        public float Duration => Rate.FramesToSeconds(FrameCount);

        public Timebase Rate => frameRate;


        public IReadOnlyList<(int, RotationBuffer<Quaternion>?, RotationBuffer<Quaternion>?)> Keyframes => poses;

        public static PoseSequence2 FromFingerPoses(FingerPoses fingerPoses) {
            return new PoseSequence2(Timebase.FromFrameRate(fingerPoses.FrameRate), fingerPoses.Poses.Select(p => (p.Item1, ToData(p.Item2), ToData(p.Item3))).ToList());
        }

        /// <summary>
        /// Scans for the first frame that is equal or larger. With frames [0,5,9], adding 7 inserts
        /// at index 2 to give [0,5,7,9], adding 5 overwrites in place, and adding 12 is appended.
        /// </summary>
        public void AddOrReplace((int, RotationBuffer<Quaternion>?, RotationBuffer<Quaternion>?) p) {
            for (var i = 0; i < poses.Count; i++) {
                if (poses[i].Item1 == p.Item1) {
                    poses[i] = p;
                    return;
                }

                if (poses[i].Item1 > p.Item1) {
                    poses.Insert(i, p);
                    return;
                }
            }

            poses.Add(p);
        }

        public FingerPoses ToFingerPoses() {
            var ret = new FingerPoses {
                FrameRate = Rate.ToFrameRate(),
                Poses = poses
                    .Select(p => (p.Item1, ToData(p.Item2), ToData(p.Item3)))
                    .ToList()
            };
            return ret;
        }

        /// <summary>
        /// A keyframe with only one null channel still appears in the other sequence at its frame.
        /// </summary>
        public (PoseSequence first, PoseSequence second) SplitChannels() {
            PoseSequence first = new(Rate);
            PoseSequence second = new(Rate);

            for (var i = 0; i < poses.Count; i++) {
                var ah = poses[i].Item2;
                if (ah is not null) {
                    first.AddPose(new ValueTuple<int, RotationBuffer<Quaternion>>(poses[i].Item1, ah));
                }

                var bh = poses[i].Item3;
                if (bh is not null) {
                    second.AddPose(new ValueTuple<int, RotationBuffer<Quaternion>>(poses[i].Item1, bh));
                }
            }

            return (first, second);
        }

        /// <summary>
        /// Rounds the time t to a frame index with Rate.RoundToFrames, then calls the frame-based
        /// overload.
        /// </summary>
        public bool TryGetSample(float t, out HandPose a, out HandPose b) =>
            TryGetSample(Rate.RoundToFrames(t), out a, out b);

        public bool TryGetRotations(int i, out RotationBuffer<Quaternion>? a, out RotationBuffer<Quaternion>? b) {
            for (var j = 0; j < poses.Count; j++) {
                if (poses[j].Item1 == i) {
                    a = poses[j].Item2;
                    b = poses[j].Item3;
                    return true;
                }

                // The list is sorted, so no later entry can match.
                if (poses[j].Item1 > i) {
                    break;
                }
            }

            // On a miss both outputs are null.
            a = default;
            b = default;
            return false;
        }

        private static RotationBuffer<Quaternion>? ToData(IsohandPose pose) =>
            pose.IsValid ? new RotationBuffer<Quaternion>(pose.Rotations) : null;

        /// <summary>
        /// A null buffer becomes an invalid pose with a 16-element rotation array, so FingerPoses
        /// never holds a null array.
        /// </summary>
        private static IsohandPose ToData(RotationBuffer<Quaternion>? pose) => 
            pose is not null ? new IsohandPose() { IsValid = true, Rotations = pose.Serialize() } : new IsohandPose { IsValid = false, Rotations = new UnityEngine.Quaternion[16] };

        readonly List<(int, RotationBuffer<Quaternion>?, RotationBuffer<Quaternion>?)> poses;
        readonly Timebase frameRate;
    }
}

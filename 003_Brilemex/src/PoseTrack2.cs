/*
 * Stores a body-pose animation as (frame, Skeleton) keyframes in ascending frame order and answers
 * lookups by frame or fractional time. The constructors sort the incoming list once. AddKeyframe
 * keeps that order by inserting in place, while the index-based setters and RemoveKeyframe rely on
 * the caller to keep it. Lookups scan linearly and stop once they pass the requested frame.
 * PoseAtFrame blends whole poses between neighbouring keys, whereas SamplePose blends each joint
 * between the nearest keys where that joint is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex {
    // Sorted -- don't break it.
    public sealed class PoseTrack2 {
        /// <summary>
        /// The caller's list is kept by reference, not copied, so later changes through either side
        /// affect both.
        /// </summary>
        [NotNull] private readonly List<(int, Skeleton)> _poses;
        private readonly Timebase _rate;

        public PoseTrack2([NotNull] Timebase frameRate) : this(frameRate, new List<(int, Skeleton)>()) { }

        public PoseTrack2([NotNull] Timebase frameRate, [NotNull] List<(int, Skeleton)> poses) {
            _poses = poses;
            _rate  = frameRate;
            // Sorts the caller's list in place. Duplicate frames are kept, and List.Sort does not
            // preserve their relative order.
            poses.Sort((a, b) => a.Item1.CompareTo(b.Item1));
        }

        /// <summary>
        /// Copies the source keyframes into a new list, so the two tracks no longer share storage.
        /// </summary>
        public PoseTrack2(PoseTrack2 other) : this(other.Rate,
                                                   other.KeyframeView.ToList()) { }

        /// <summary>
        /// One past the last keyed frame. For keys at 0, 10 and 24 this is 25, and an empty track
        /// gives 0.
        /// </summary>
        public int FrameCount {
            get {
                if (_poses.Count <= 0) return 0;
                var poses = _poses;
                return poses[poses.Count - 1].Item1 + 1;
            }
        }

        public float Duration => Rate.FramesToSeconds(FrameCount);

        [NotNull]
        public Timebase Rate => _rate;

        [NotNull]
        public IReadOnlyList<(int, Skeleton)> KeyframeView => _poses;

        [NotNull]
        public static PoseTrack2 FromBodyPoses([NotNull] BodyPoses bodyPoses) => new(Timebase.FromFrameRate(bodyPoses.FrameRate), bodyPoses.Poses.Select(p => (p.Item1, PoseFromVectors(p.Item2))).ToList());

        /// <summary>
        /// Time is in frame units. Keys where a joint has zero visibility are skipped for that
        /// joint only. If every visible key lies before the time, the last one is held. If the
        /// joint is visible in no key, its default landmark is used.
        /// </summary>
        public Skeleton SamplePose(double time) {
            var pose = default(Skeleton);
            for (var joint = 0; joint < 42; joint++) {
                var previousFrame = 0;
                var landmark      = default(Landmark);
                for (var i = 0; i < _poses.Count; i++) {
                    var entry = _poses[i];
                    if (entry.Item2[joint].Visibility != 0f) {
                        if (_poses[i].Item1 < time) {
                            previousFrame = _poses[i].Item1;
                            entry         = _poses[i];
                            landmark      = entry.Item2[joint];
                        } else if (_poses[i].Item1 == time) {
                            entry    = _poses[i];
                            landmark = entry.Item2[joint];
                            break;
                        }

                        if (_poses[i].Item1 > time) {
                            // There is no earlier visible key for this joint, so the first later
                            // one is used unblended.
                            if (landmark.Visibility == 0f) {
                                entry    = _poses[i];
                                landmark = entry.Item2[joint];
                                break;
                            }

                            // Blends between the last visible key before the time and this one.
                            // With visible keys at 10 and 20 and a hidden key at 12, time 15
                            // blends the keys at 10 and 20.
                            var t        = DoubleExtensions.InverseLerp(time, previousFrame, _poses[i].Item1);
                            var previous = landmark;
                            entry    = _poses[i];
                            landmark = Landmark.Interpolate(previous, entry.Item2[joint], (float)t);
                            break;
                        }
                    }
                }

                pose[joint] = landmark;
            }

            return pose;
        }

        /// <summary>
        /// Outside the key range this clamps to the first or last key. Visibility is ignored. An
        /// empty track reaches the last line with index -1, which throws.
        /// </summary>
        public Skeleton PoseAtFrame(int frame) {
            for (var i = 0; i < _poses.Count; i++) {
                if (_poses[i].Item1 == frame) return _poses[i].Item2;
                if (_poses[i].Item1 > frame) {
                    if (i == 0)
                        return _poses[i].Item2;
                    // With keys at 10 and 20, frame 15 gives Mathf.InverseLerp(10, 20, 15) = 0.5.
                    return InterpolatePoses(_poses[i - 1], _poses[i], frame);
                }
            }

            var poses = _poses;
            return poses[poses.Count - 1].Item2;
        }

        /// <summary>
        /// A key with an existing frame replaces that entry, so frames stay unique when added this
        /// way.
        /// </summary>
        public void AddKeyframe((int, Skeleton) keyframe) {
            for (var i = 0; i < _poses.Count; i++) {
                if (_poses[i].Item1 == keyframe.Item1) {
                    _poses[i] = keyframe;
                    return;
                }

                if (_poses[i].Item1 > keyframe.Item1) {
                    _poses.Insert(i, keyframe);
                    return;
                }
            }

            _poses.Add(keyframe);
        }

        /// <summary>
        /// Takes a list position, not a frame number.
        /// </summary>
        public void RemoveKeyframe(int index) {
            _poses.RemoveAt(index);
        }

        /// <summary>
        /// Writes by position without re-sorting, so the new frame must lie between its neighbours'
        /// frames.
        /// </summary>
        public void SetKeyframe(int index, (int, Skeleton) keyframe) {
            _poses[index] = keyframe;
        }

        [NotNull]
        public BodyPoses ToBodyPoses() => new() {
            FrameRate = Rate.ToFrameRate(),
            Poses     = _poses.Select(p => (p.Item1, PoseToVectors(p.Item2))).ToList()
        };

        public void SetJointConfidence(int index, int joint, float confidence) {
            var keyframe = KeyframeView[index];
            Debug.Log($"JOLT frame {keyframe.Item1} joint {joint} (={confidence})");
            keyframe.Item2[joint] = new Landmark(keyframe.Item2[joint].Position, confidence);
            // The tuple read from the list is a copy, so the changed entry must be written back.
            _poses[index]         = keyframe;
        }

        public bool TryGetPose(int frame, out Skeleton pose) {
            for (var i = 0; i < _poses.Count; i++) {
                if (_poses[i].Item1 == frame) {
                    pose = _poses[i].Item2;
                    return true;
                }

                if (_poses[i].Item1 > frame) break;
            }

            pose = default;
            return false;
        }

        /// <summary>
        /// Same search as TryGetPose, but it reports through the cell and stores null when no key
        /// has that frame.
        /// </summary>
        public bool TryGetPoseNullable(int frame, StateCell<Skeleton?> cell) {
            for (var i = 0; i < _poses.Count; i++) {
                if (_poses[i].Item1 == frame) {
                    cell.Value = _poses[i].Item2;
                    return true;
                }

                if (_poses[i].Item1 > frame) break;
            }

            cell.Value = null;
            return false;
        }

        private static Skeleton PoseFromVectors(Vector4[] vectors) {
            var pose = default(Skeleton);
            for (var i = 0; i < pose.Count; i++) pose[i] = new Landmark(vectors[i]);
            return pose;
        }

        private static Skeleton InterpolatePoses((int, Skeleton) from, (int, Skeleton) to, int frame) {
            var pose = default(Skeleton);
            for (var i = 0; i < pose.Count; i++) {
                var t = Mathf.InverseLerp(from.Item1, to.Item1, frame);
                pose[i] = Landmark.Interpolate(from.Item2[i], to.Item2[i], t);
            }

            return pose;
        }

        private static Vector4[] PoseToVectors(Skeleton pose) {
            var result = new Vector4[pose.Count];
            // The w component carries visibility, mirroring the Vector4 layout that ToBodyPoses
            // emits.
            for (var i = 0; i < pose.Count; i++) result[i] = new Vector4(pose[i].Position.x, pose[i].Position.y, pose[i].Position.z, pose[i].Visibility);
            return result;
        }
    }
}

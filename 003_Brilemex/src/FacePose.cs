/*
 * Stores a face performance as 52 blend-shape curves plus head, camera and two eye tracks, all
 * sampled on one shared time axis. It converts to and from FaceAnimation, records weight frames at
 * given times, and sorts, trims, clones or splices every curve and track together so they stay
 * aligned. It can also sample both eye tracks at a time and write them to a humanoid Animator's
 * eye bones. Splice and Clone build new instances and leave the source unchanged, while
 * ApplyWeights, ClearAll and TrimRange change this instance in place.
 */
using System;
using System.Collections.Generic;
using Brilemex.Serialization;
using UnityEngine;
using System.Linq;

namespace Brilemex
{
    [Serializable]
    public sealed class FacePose
    {
        /// <summary>
        /// Not readonly, because Splice swaps in a freshly built dictionary on its cloned result.
        /// </summary>
        Dictionary<FaceBlendShape, AnimationCurve> blendShapeCurves;
        readonly PoseTrack cameraPoseTrack;
        readonly PoseTrack headPoseTrack;
        readonly RotationTrack leftEyeTrack;
        readonly RotationTrack rightEyeTrack;

        public FacePose()
        : this(
            // BlendShapes
            CreateEmptyBlendShapes(),
            // HeadPose
            new PoseTrack(),
            // CameraPose
            new PoseTrack(),
            // LeftEye
            new RotationTrack(),
            // RightEye
            new RotationTrack()
        )
        {
        }

        public FacePose(
            Dictionary<FaceBlendShape, AnimationCurve> blendShapes,
            PoseTrack headPose,
            PoseTrack cameraPose,
            RotationTrack leftEye,
            RotationTrack rightEye
        )
        {
            // Only the count is checked, not which keys are present; a dictionary with 52 entries
            // but a missing enum value passes here and fails later in ApplyWeights with a key
            // lookup error.
            if (blendShapes.Count != 52)
            {
                throw new ArgumentException("must have 52 blend shapes.", nameof(blendShapes));
            }

            blendShapeCurves = blendShapes;
            headPoseTrack = headPose;
            cameraPoseTrack = cameraPose;
            leftEyeTrack = leftEye;
            rightEyeTrack = rightEye;
        }

        public IReadOnlyDictionary<FaceBlendShape, AnimationCurve> BlendShapes => blendShapeCurves;
        public PoseTrack CameraPose => cameraPoseTrack;

        public float Duration
        {
            get
            {
                // Reads the end time from whichever curve the dictionary enumerates first, taking
                // that curve's last key; for example, keys at 0, 0.5 and 2.4 give 2.4. The result
                // is 0 when that curve has no keys.
                if (BlendShapes.Count < 0) return 0f;

                var curve = BlendShapes.First().Value;
                if (curve.length == 0) return 0f;

                return curve[curve.length - 1].time;
            }
        }

        public PoseTrack HeadPose => headPoseTrack;

        public RotationTrack LeftEye => leftEyeTrack;

        public RotationTrack RightEye => rightEyeTrack;

        public static FacePose FromAnimation(FaceAnimation animation)
        {
            return new FacePose(
                animation.BlendShapes,
                PoseTrack.FromPoseAnimation(animation.HeadPose),
                PoseTrack.FromPoseAnimation(animation.CameraPose),
                RotationTrack.FromRotationAnimation(animation.LeftEye),
                RotationTrack.FromRotationAnimation(animation.RightEye)
            );
        }

        /// <summary>
        /// Writes one key per blend shape at the given time, walking enum values 0 to 51 by cast,
        /// so all of them must be keys in the dictionary.
        /// </summary>
        public void ApplyWeights(float time, BlendShapeWeights weights)
        {
            for (var i = 0; i < 52; i++)
            {
                CurveKeyUtility.SetKey(BlendShapes[(FaceBlendShape)i], time, weights[(FaceBlendShape)i]);
            }
        }

        /// <summary>
        /// Despite the name, nothing is removed: every blend-shape curve and each of the four
        /// tracks has its keys sorted.
        /// </summary>
        public void ClearAll()
        {
            foreach (var (blendShape, curve) in BlendShapes)
            {
                CurveKeyUtility.SortKeys(curve);
            }

            HeadPose.SortKeys();
            CameraPose.SortKeys();
            LeftEye.SortKeys();
            RightEye.SortKeys();
        }

        public FacePose Clone()
        {
            // Each curve is rebuilt from an array copy of its keys, so editing the clone never
            // touches this pose's curves.
            return new FacePose(
                // BlendShapes
                blendShapeCurves.ToDictionary(
                    kvp => kvp.Key,
                    kvp => new AnimationCurve { keys = kvp.Value.keys.ToArray() }
                ),
                // HeadPose
                HeadPose.Clone(),
                // CameraPose
                CameraPose.Clone(),
                // LeftEye
                LeftEye.Clone(),
                // RightEye
                RightEye.Clone()
            );
        }

        /// <summary>
        /// Returns a new pose that keeps this pose's keys at or outside the bounds and takes the
        /// other pose's keys strictly inside them. With bounds 1 and 2, own keys at 0.5, 1, 1.5 and
        /// 2 keep 0.5, 1 and 2, and another key at 1.2 is added.
        /// </summary>
        public FacePose Splice(float startTime, float endTime, FacePose animation)
        {
            var res = Clone();
            var d = new Dictionary<FaceBlendShape, AnimationCurve>();
            foreach (var blendShape in res.BlendShapes)
            {
                var curve = new AnimationCurve();
                var keys = new List<Keyframe>();
                foreach (var key in blendShape.Value.keys)
                {
                    if (key.time <= startTime || key.time >= endTime)
                        keys.Add(key);
                }

                // Inserted keys are appended after the kept ones, not merged by time. If the other
                // pose lacks this blend shape, First throws InvalidOperationException.
                foreach (var key in animation.blendShapeCurves.First(x => x.Key == blendShape.Key).Value.keys)
                {
                    if (key.time > startTime && key.time < endTime)
                        keys.Add(key);
                }

                curve.keys = keys.ToArray();
                d[blendShape.Key] = curve;
            }

            res.blendShapeCurves = d;

            res.HeadPose.AppendTrackRange(startTime, endTime, animation.HeadPose);
            res.CameraPose.AppendTrackRange(startTime, endTime, animation.CameraPose);
            res.LeftEye.AppendTrackRange(startTime, endTime, animation.LeftEye);
            res.RightEye.AppendTrackRange(startTime, endTime, animation.RightEye);

            return res;
        }

        /// <summary>
        /// Applies the same two offsets to every blend-shape curve and all four tracks, so they
        /// stay aligned after trimming.
        /// </summary>
        public void TrimRange(float leftBlinkOffset, float rightBlinkOffset)
        {
            foreach (var (blendShape, curve) in BlendShapes)
            {
                CurveKeyUtility.TrimTime(curve, leftBlinkOffset, rightBlinkOffset);
            }

            HeadPose.TrimTime(leftBlinkOffset, rightBlinkOffset);
            CameraPose.TrimTime(leftBlinkOffset, rightBlinkOffset);
            LeftEye.TrimTime(leftBlinkOffset, rightBlinkOffset);
            RightEye.TrimTime(leftBlinkOffset, rightBlinkOffset);
        }

        /// <summary>
        /// Eyes missing from the rig are skipped. Each present eye is sampled, converted to local
        /// Euler angles and rescaled into that eye's range.
        /// </summary>
        public void ApplyToAnimator(float time, Animator inAnimator, EyeRemapRange leftEye, EyeRemapRange rightEye)
        {
            var lEye = inAnimator.GetBoneTransform(HumanBodyBones.LeftEye);
            var rEye = inAnimator.GetBoneTransform(HumanBodyBones.RightEye);

            if (lEye != null)
            {
                var rotation = LeftEye.Evaluate(time);
                // Negating y and z and then inverting the quaternion turns the sampled rotation
                // into the one written to the bone.
                var leftQuaternion = Quaternion.Inverse(new Quaternion(rotation.x, -rotation.y, -rotation.z, rotation.w));
                // Unity reports Euler angles in 0 to 360, so the loops below move x and y into
                // -180 to 180 before remapping.
                var eulerAngles = leftQuaternion.eulerAngles;
                while (eulerAngles.y > 180f) eulerAngles.y -= 360f;
                while (eulerAngles.y < -180f) eulerAngles.y += 360f;
                while (eulerAngles.x > 180f) eulerAngles.x -= 360f;
                while (eulerAngles.x < -180f) eulerAngles.x += 360f;
                // Maps the full -180 to 180 span linearly onto the eye's range; for example, y of
                // 90 gives t of 0.75, and a range of -30 to 30 yields 15. The z angle is passed
                // through unchanged.
                eulerAngles.y = Mathf.Lerp(leftEye.MinHorizontal, leftEye.MaxHorizontal,
                    Mathf.InverseLerp(-180f, 180f, eulerAngles.y));
                eulerAngles.x = Mathf.Lerp(leftEye.MinVertical, leftEye.MaxVertical,
                    Mathf.InverseLerp(-180f, 180f, eulerAngles.x));
                lEye.localEulerAngles = eulerAngles;
            }
            if (rEye != null)
            {
                var rotation = RightEye.Evaluate(time);
                var rightQuaternion = Quaternion.Inverse(new Quaternion(rotation.x, -rotation.y, -rotation.z, rotation.w));
                var eulerAngles = rightQuaternion.eulerAngles;
                while (eulerAngles.y > 180f) eulerAngles.y -= 360f;
                while (eulerAngles.y < -180f) eulerAngles.y += 360f;
                while (eulerAngles.x > 180f) eulerAngles.x -= 360f;
                while (eulerAngles.x < -180f) eulerAngles.x += 360f;
                
                eulerAngles.y = Mathf.Lerp(rightEye.MinHorizontal, rightEye.MaxHorizontal,
                    Mathf.InverseLerp(-180f, 180f, eulerAngles.y));
                eulerAngles.x = Mathf.Lerp(rightEye.MinVertical, rightEye.MaxVertical,
                    Mathf.InverseLerp(-180f, 180f, eulerAngles.x));
                rEye.localEulerAngles = eulerAngles;
            }
        }

        /// <summary>
        /// Passes this pose's own blend-shape dictionary rather than a copy, while the tracks are
        /// converted through their own methods.
        /// </summary>
        public FaceAnimation ToFaceAnimation()
        {
            return new FaceAnimation
            {
                BlendShapes = blendShapeCurves,
                HeadPose = HeadPose.ToPoseAnimation(),
                CameraPose = CameraPose.ToPoseAnimation(),
                LeftEye = LeftEye.ToRotationAnimation(),
                RightEye = RightEye.ToRotationAnimation()
            };
        }

        /// <summary>
        /// Fills enum values 0 to 51 with empty curves, which satisfies the constructor's count
        /// check.
        /// </summary>
        static Dictionary<FaceBlendShape, AnimationCurve> CreateEmptyBlendShapes()
        {
            var d = new Dictionary<FaceBlendShape, AnimationCurve>();
            for (int i = 0; i < 52; i++)
            {
                d[(FaceBlendShape)i] = new AnimationCurve();
            }

            return d;
        }

        public bool HasKeyframes()
        {
            // Looks only at the curve for the enum's zero value and takes its key count as
            // standing for the whole pose.
            return BlendShapes[default(FaceBlendShape)].length > 0;
        }
    }
}

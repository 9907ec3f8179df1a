/*
 * Fits keyed curves to a clip over its cropped frame range. Poses are sampled for each frame and
 * packed into a flat stream of (time, value) pairs. A native routine fits that stream and returns
 * tangents, weights and values, which are spliced into each bone's rotation and position curves at
 * the salient frames. FitAnimation wraps the Reduce iterator in a CoroutineRunner2 together with a
 * cancellation source, and Reduce yields between steps so the work is spread out and can be
 * cancelled. Bone selection is shared through IsBoneEnabled and IsBoneFitted, and
 * CountFittableBones sizes each per-frame block at six components per bone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Brilemex.AnimationIO;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public static class CurveFitting
    {
        /// <summary>
        /// Length of every per-bone array; each bone loop walks DccBoneName values from Hips until
        /// the cast index reaches this count.
        /// </summary>
        private const int BoneCount = 59;

        /// <summary>
        /// Reduce passes n_features (time, value) pairs per frame and the frame offsets of the
        /// salient frames, and reads back five doubles per salient frame and feature; a true return
        /// is treated as failure.
        /// </summary>
        [DllImport("Brilemex.Engine", EntryPoint = "fit_run", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool fit_run(
            IntPtr handle,
            [In] double[] poses,
            int n_features,
            int n_salients,
            int[] salient_indices,
            [In, Out] double[] out_params);

        public static CoroutineRunner2 FitAnimation(RuntimeClip clip, RuntimeClip.SalientRegionPoses salientAnimation)
        {
            // The source goes to the runner while its token goes to Reduce, which checks it after
            // every yield; cancelling throws out of the iterator.
            var tokenSource = new CancellationTokenSource();

            return new CoroutineRunner2(
                Reduce(
                    clip,
                    clip.CroppedStart,
                    clip.CroppedEnd,
                    salientAnimation,
                    tokenSource.Token
                ),
                "Fitting curves...",
                null,
                tokenSource,
                true
            );
        }


        private static IEnumerator Reduce(
                RuntimeClip clip,
                int fromFrame,
                int toFrame,
                RuntimeClip.SalientRegionPoses salientAnimation,
                CancellationToken cancellationToken = default)
        {
            try
            {
                // Raised before any early exit so the finally block can balance it on every path,
                // including a cancellation exception.
                clip.FittingTaskCount++;

                // Makes the end inclusive when a later frame exists, e.g. a cropped range of 10 to
                // 20 then samples the 11 frames 10 through 20.
                if (toFrame < clip.ExtendedFrames)
                {
                    toFrame++;
                }

                var retargeter = clip.PoseTracker;
                if (clip.Avatar == null || fromFrame >= toFrame)
                {
                    yield break;
                }

                var ikRig = clip.Avatar.PoseVisualizer;
                var frameCount = toFrame - fromFrame;
                // Keeps only salient frames inside the half-open range [fromFrame, toFrame); these
                // become the keyframe times.
                var salientFrames = salientAnimation.Poses
                    .Select(s => s.Frame)
                    .Where(f => f >= fromFrame && f < toFrame)
                    .ToArray();

                if (clip.RecordingSettings.HumanBoneFlags.All(enabled => !enabled))
                {
                    UI.Notification("Cannot run pose reduction on animation with all bones disabled.");
                    Debug.LogError("Cannot run pose reduction on animation with all bones disabled.");
                    yield break;
                }

                // Six values per fitted bone: three rotation components followed by three position
                // components.
                var stride = CountFittableBones(salientAnimation.Region, retargeter.Rig, clip) * 6;
                if (stride == 0)
                {
                    yield break;
                }

                yield return null;
                cancellationToken.ThrowIfCancellationRequested();

                // sample the pose of every enabled bone for each frame of the range
                var buffers = new List<BoneTrackBuffer>();
                for (var curFrame = fromFrame; curFrame < toFrame; curFrame++)
                {
                    var buffer = new BoneTrackBuffer();
                    // Sampling uses absolute clip time, but the packed stream below uses time
                    // relative to fromFrame.
                    var pose = ikRig.CapturePose(clip, clip.FrameRate.FramesToSeconds(curFrame), true);

                    for (var boneIndex = DccBoneName.Hips; (int)boneIndex < BoneCount; boneIndex++)
                    {
                        if (IsBoneEnabled(retargeter.Rig, clip, boneIndex))
                        {
                            buffer.EnabledBones[(int)boneIndex] = true;
                            // A bone with no sampled position or rotation is recorded as the
                            // origin or the identity rotation, so the packed stream never holds a
                            // missing value.
                            buffer.PositionKeys[(int)boneIndex] = new PositionVector(
                                pose.Positions[(int)boneIndex] ?? Vector3.zero,
                                PositionUnit.Meter,
                                CoordinateSystem.Unity);
                            buffer.RotationKeys[(int)boneIndex] = Rotation.FromQuaternion(
                                pose.Rotations[(int)boneIndex] ?? Quaternion.identity,
                                RotationOrder.XYZ,
                                RotationUnit.Radians,
                                CoordinateSystem.Unity);
                        }
                    }

                    buffers.Add(buffer);

                    yield return null;
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // pack (time, value) pairs of every fitted component into one stream
                var previousRotations = new Rotation?[BoneCount];
                // Two doubles per component, e.g. 10 frames with 2 fitted bones give a stride of
                // 12 and 240 doubles.
                var samples = new double[frameCount * stride * 2];
                var sampleIndex = 0;
                for (var frame = 0; frame < frameCount; frame++)
                {
                    float curFrameTime = clip.FrameRate.FramesToSeconds(frame);

                    for (var boneIndex = DccBoneName.Hips; (int)boneIndex < BoneCount; boneIndex++)
                    {
                        // Fitted bones are a subset of the enabled bones filled in above, so every
                        // slot read here was written.
                        if (IsBoneFitted(salientAnimation.Region, retargeter.Rig, clip, boneIndex))
                        {
                            var rotation = buffers[frame].RotationKeys[(int)boneIndex];
                            var position = buffers[frame].PositionKeys[(int)boneIndex];

                            retargeter.RotationTracks[(int)boneIndex].Order = rotation.Order;
                            retargeter.RotationTracks[(int)boneIndex].Unit = rotation.Unit;
                            retargeter.RotationTracks[(int)boneIndex].Space = rotation.System;
                            retargeter.BoneTracks[(int)boneIndex].Unit = position.Unit;
                            retargeter.BoneTracks[(int)boneIndex].System = position.CoordinateFrame;

                            // The stored value is itself an average, so each rotation is blended
                            // with the smoothed history of earlier frames rather than with the raw
                            // previous sample.
                            var previous = previousRotations[(int)boneIndex];
                            if (previous.HasValue)
                            {
                                rotation = RotationMath.AverageRotation(previous.Value, rotation);
                            }

                            for (var component = 0; component < 3; component++)
                            {
                                samples[sampleIndex++] = curFrameTime;
                                samples[sampleIndex++] = rotation[component];
                            }

                            previousRotations[(int)boneIndex] = rotation;

                            for (var component = 0; component < 3; component++)
                            {
                                samples[sampleIndex++] = curFrameTime;
                                samples[sampleIndex++] = position[component];
                            }
                        }
                    }

                    yield return null;
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Salient frames are converted to 0-based offsets into the packed frames.
                var frameIndices = salientFrames.Select(f => f - fromFrame).ToArray();
                // Laid out by salient frame, then by component (bone block times 6 plus
                // component), then the five values inTangent, inWeight, value, outTangent,
                // outWeight.
                var results = new double[salientFrames.Length * stride * 5];
                // The fit needs at least two salient frames; with fewer, the curves are left
                // untouched.
                if (stride <= 2 || frameIndices.Length <= 1)
                {
                    yield break;
                }

                if (fit_run(NativeRuntime.Instance.Handle, samples, stride, frameIndices.Length, frameIndices, results))
                {
                    throw NativeRuntime.Instance.GetLastError();
                }

                // One array is refilled by every SetSalientBoneCurveFromPoints call; only its
                // contents at the time of each call are used.
                var salientKeyframes = new Keyframe[salientFrames.Length];
                var fromTime = clip.FrameRate.FramesToSeconds(salientFrames[0]);
                var maxInputTime = clip.FrameRate.FramesToSeconds(salientFrames[salientFrames.Length - 1]);

                var count = 0;
                for (var boneIndex = DccBoneName.Hips; (int)boneIndex < BoneCount; boneIndex++)
                {
                    if (!IsBoneFitted(salientAnimation.Region, retargeter.Rig, clip, boneIndex))
                    {
                        continue;
                    }

                    // Marks each fitted bone as enabled on the tracker.
                    retargeter.EnabledBones[(int)boneIndex] = true;

                    for (var component = 0; component < 3; component++)
                    {
                        // count is the bone's position among fitted bones, matching the order they
                        // were packed in, so offsets 0 to 2 pick rotation and 3 to 5 pick
                        // position.
                        var offset = count * 6 + component;
                        SetSalientBoneCurveFromPoints(results, stride, offset, retargeter.RotationTracks[(int)boneIndex][component], salientKeyframes, salientFrames, fromTime, maxInputTime, clip.FrameRate);
                    }
                    for (var component = 0; component < 3; component++)
                    {
                        var offset = count * 6 + component + 3;
                        SetSalientBoneCurveFromPoints(results, stride, offset, retargeter.BoneTracks[(int)boneIndex][component], salientKeyframes, salientFrames, fromTime, maxInputTime, clip.FrameRate);
                    }
                    count++;

                    yield return null;
                    cancellationToken.ThrowIfCancellationRequested();
                }

                var currentProject = UnityEngine.Object.FindAnyObjectByType<CurrentProject>();
                // The timeline call runs only when a CurrentProject with loaded ProjectData is
                // found.
                if (currentProject?.ProjectData != null)
                {
                    UnityEngine.Object.FindAnyObjectByType<CurrentProject>().Timeline.SeekCurrentNoAdvance();
                }
            }
            finally
            {
                clip.FittingTaskCount--;
            }
        }

        /// <summary>
        /// Fills salientKeyframes from one component's slice of results, then replaces the curve's
        /// keys between minInputTime and maxInputTime with them, keeping keys outside that span.
        /// </summary>
        private static void SetSalientBoneCurveFromPoints(
                    double[] results,
                    int stride,
                    int offset,
                    AnimationCurve curveX,
                   UnityEngine.Keyframe[] salientKeyframes,
                   int[] time,
                   float minInputTime, float maxInputTime, Timebase timebase)
        {
            float startTime = minInputTime;
            float endTime = maxInputTime;
            for (var j = 0; j < salientKeyframes.Length; j++)

            {
                salientKeyframes[j].time = timebase.FramesToSeconds(time[j]);
                salientKeyframes[j].weightedMode = WeightedMode.Both;
                // Five values per component per salient frame, e.g. with stride 12, j = 1 and
                // offset 4 the block starts at 60 + 20 = 80.
                salientKeyframes[j].inTangent = (float)results[j * stride * 5 + offset * 5 + 0];
                salientKeyframes[j].inWeight = (float)results[j * stride * 5 + offset * 5 + 1];
                salientKeyframes[j].value = (float)results[j * stride * 5 + offset * 5 + 2];
                salientKeyframes[j].outTangent = (float)results[j * stride * 5 + offset * 5 + 3];
                salientKeyframes[j].outWeight = (float)results[j * stride * 5 + offset * 5 + 4];
            }


            var keys = curveX.keys;
            // An empty curve takes the fitted keys as they are, with no boundary tangents to keep.
            if (keys.Length == 0)
            {
                curveX.keys = salientKeyframes;
                return;
            }
            // First and last existing keys inside the fitted span; both are -1 when no key falls
            // inside it.
            int startIndex = Array.FindIndex(keys, k => k.time >= startTime && k.time <= endTime);
            int endIndex = Array.FindLastIndex(keys, k => k.time >= startTime && k.time <= endTime);

            // The outer tangents and weights come from the replaced keys at the span's edges, so
            // the curve joins its untouched neighbours as it did before.
            if (startIndex != -1)
            {
                salientKeyframes[0].inTangent = keys[startIndex].inTangent;
                salientKeyframes[0].inWeight = keys[startIndex].inWeight;


            }
            if (endIndex != -1)
            {
                salientKeyframes[salientKeyframes.Length - 1].outTangent = keys[endIndex].outTangent;
                salientKeyframes[salientKeyframes.Length - 1].outWeight = keys[endIndex].outWeight;

            }

            // With no key inside the span, prefix and suffix fall back to time comparisons, so the
            // fitted keys are inserted between the existing ones.
            var prefix = startIndex != -1 ? keys[..startIndex] : keys.Where(k => k.time < startTime).ToArray();
            var suffix = endIndex != -1 && endIndex < keys.Length - 1 ? keys[(endIndex + 1)..] : keys.Where(k => k.time > endTime).ToArray();

            curveX.keys = prefix.Concat(salientKeyframes).Concat(suffix).ToArray();
        }

        /// <summary>
        /// Number of bones that pass IsBoneFitted; Reduce multiplies it by six to get the stride.
        /// </summary>
        public static int CountFittableBones(SalientRegion region, Quality quality, RuntimeClip clip)
        {
            var count = 0;
            for (var boneIndex = DccBoneName.Hips; (int)boneIndex < BoneCount; boneIndex++)
            {
                count += IsBoneFitted(region, quality, clip, boneIndex) ? 1 : 0;
            }
            return count;
        }
        /// <summary>
        /// A bone is fitted only when it is enabled and its index lies inside the salient region.
        /// </summary>
        public static bool IsBoneFitted(SalientRegion region, Quality quality, RuntimeClip clip, DccBoneName boneIndex)
        {
            return IsBoneEnabled(quality, clip, boneIndex) && SalientRegionExtensions.IsBoneInRegion(region, boneIndex);

        }

        public static bool IsBoneEnabled(Quality quality, RuntimeClip clip, DccBoneName boneIndex)
        {
            // Humanoid indices are first checked against the recording flags; indices at or past
            // LastBone skip this check.
            if ((int)boneIndex < (int)HumanBodyBones.LastBone && !clip.RecordingSettings.HumanBoneFlags[(int)boneIndex])
            {
                return false;
            }

            switch (quality)
            {

                // Low and Medium accept only humanoid bones the Animator resolves to a transform.
                case Quality.Low:
                case Quality.Medium:
                    return (int)boneIndex < (int)HumanBodyBones.LastBone
                        && clip.Avatar.PoseVisualizer.Animator.GetBoneTransform((HumanBodyBones)boneIndex) != null;
                case Quality.High:
                    // High accepts any bone listed on the DCC rig connection, including indices
                    // beyond the humanoid range.
                    return clip.Avatar.PoseVisualizer.DccRig.Connection.Bones.Any(b => b.DccName == boneIndex);
                default:
                    throw new UnreachableCodeException();
            }

        }

        /// <summary>
        /// One frame's sampled pose, indexed by the DccBoneName value; the arrays are exposed
        /// directly and filled in place by Reduce.
        /// </summary>
        public sealed class BoneTrackBuffer
        {
            private readonly bool[] enabledBones = new bool[BoneCount];
            private readonly PositionVector[] positionKeys = new PositionVector[BoneCount];
            private readonly Rotation[] rotationKeys = new Rotation[BoneCount];

            public bool[] EnabledBones => enabledBones;

            public PositionVector[] PositionKeys => positionKeys;

            public Rotation[] RotationKeys => rotationKeys;
        }

    }
}

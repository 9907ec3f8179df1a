/*
 * Smooths each frame's video body joint positions in two passes. A median over neighbouring frames
 * writes SmoothedBody, then a per-bone one-euro filter runs over SmoothedBody in frame order. The
 * median pass must run first, because the temporal pass reads only SmoothedBody. The filter rate
 * comes from the frames' own time span and falls back to the provider's average. Its speed input
 * is one value derived from median limb lengths across all frames.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.PipelineOriginal
{
    public sealed class PoseSmoother
    {
        private readonly IFrameRateProvider FrameRate;

        public PoseSmoother(IFrameRateProvider frameRate)
        {
            FrameRate = frameRate;
        }

        public void Smooth([NotNull] List<PoseFrame> frames)
        {
            // With a window of 3, each coordinate becomes the median of the previous, current and
            // next frame's value.
            MedianFilter.SmoothPoses(frames, 3u, 3u);
            TemporalSmoother.Smooth(frames, 1f, 0.001f, FrameRate);
        }

        private static class MedianFilter
        {
            public static void SmoothPoses([NotNull] List<PoseFrame> frames, uint timeWindow, uint sampleWindow)
            {
                Buffer.Clear();
                for (int i = 0; i < timeWindow; i++)
                {
                    Buffer.Add(0f);
                }

                Weights.Clear();
                for (int i = 0; i < sampleWindow; i++)
                {
                    Weights.Add(0f);
                }

                for (int i = 0; i < frames.Count; i++)
                {
                    PoseFrame frame = frames[i];
                    Skeleton body = frame.VideoBody;

                    for (int boneIndex = 0; boneIndex < body.Count; boneIndex++)
                    {
                        // r is a Vector3 copy; each axis is overwritten with its median, then the
                        // bone is rebuilt keeping its original weight.
                        Vector3 r = body[boneIndex].Position;

                        for (int k = 0; k < 3; k++)
                        {
                            for (int m = 0; m < timeWindow; m++)
                            {
                                // Buffer.Count / 2 is 1 for a window of 3, so m = 0, 1, 2 reads
                                // frames i+1, i, i-1. Clamping repeats edge frames, e.g. at i = 0
                                // the window is frames 1, 0, 0.
                                int newIndex = Mathf.Clamp(i + Buffer.Count / 2 - m, 0, frames.Count - 1);
                                Buffer[m] = frames[newIndex].VideoBody[boneIndex].Position[k];
                            }

                            // Sorting and taking the middle element gives the median; for an even
                            // window this picks the upper of the two middle values.
                            Buffer.Sort();
                            float median = Buffer[Buffer.Count / 2];
                            r[k] = median;
                        }

                        body[boneIndex] = new JointSample(r, body[boneIndex].BoneWeight);
                    }

                    frame.SmoothedBody = body;
                }
            }

            /// <summary>
            /// Static, so it is shared by every PoseSmoother; its length is reset to timeWindow on
            /// each call.
            /// </summary>
            [NotNull]
            private static readonly List<float> Buffer = new List<float>();

            [NotNull]
            private static readonly List<float> Weights = new List<float>();
        }

        private static class TemporalSmoother
        {
            public static void Smooth([NotNull] List<PoseFrame> frames, float maxTimestep, float threshold,
                IFrameRateProvider frameRate)
            {
                // Without this guard, frames[0] below would throw on an empty list.
                if (frames.Count == 0)
                {
                    return;
                }

                // Average sample rate over the span: 31 frames from 0 to 1 second give 30 / 1 =
                // 30. Returns null for a single frame or when the last time is not after the
                // first.
                float? TimeToFps()
                {
                    float time1 = frames[0].Time;
                    float time2 = frames[frames.Count - 1].Time;

                    float diff = time2 - time1;
                    if (diff <= 0f)
                    {
                        return null;
                    }

                    return (frames.Count - 1) / diff;
                }

                float targetFps = TimeToFps() ?? frameRate.Average();
                // One filter per bone of the first frame; later frames must not have more bones,
                // or filters[boneIndex] would throw.
                OneEuroFilter[] filters = new OneEuroFilter[frames[0].SmoothedBody.Count];
                for (int i = 0; i < frames[0].SmoothedBody.Count; i++)
                {
                    filters[i] = new OneEuroFilter(targetFps, maxTimestep, threshold, 1f);
                }

                float skeletonSpeed = DetermineSkeletonSpeed(frames);
                for (int frameIndex = 0; frameIndex < frames.Count; frameIndex++)
                {
                    PoseFrame frame = frames[frameIndex];
                    Skeleton body = frame.SmoothedBody;
                    for (int boneIndex = 0; boneIndex < frames[frameIndex].SmoothedBody.Count; boneIndex++)
                    {
                        if (filters[boneIndex] is null)
                        {
                            continue;
                        }

                        // Each filter carries state from frame to frame, so the frames must be in
                        // time order; every frame uses the same skeletonSpeed.
                        body[boneIndex] = filters[boneIndex].Filter(body[boneIndex], skeletonSpeed, null);
                    }

                    frame.SmoothedBody = body;
                }
            }

            /// <summary>
            /// Measures eight limb segment lengths per frame, takes each segment's median over all
            /// frames, and averages the eight medians. It returns the reciprocal of that average
            /// times 2.9298482: an average of 0.3 gives 1 / 0.879 ≈ 1.138.
            /// </summary>
            private static float DetermineSkeletonSpeed([NotNull] List<PoseFrame> frames)
            {
                List<float> leftLower = new List<float>(frames.Count);
                List<float> rightLower = new List<float>(frames.Count);
                List<float> leftUpper = new List<float>(frames.Count);
                List<float> rightUpper = new List<float>(frames.Count);
                List<float> leftLegLower = new List<float>(frames.Count);
                List<float> rightLegLower = new List<float>(frames.Count);
                List<float> leftLegUpper = new List<float>(frames.Count);
                List<float> rightLegUpper = new List<float>(frames.Count);

                for (int i = 0; i < frames.Count; i++)
                {
                    // Skeleton is indexed here by HumanBodyBones rather than by position.
                    Skeleton vector3S = frames[i].SmoothedBody;
                    leftLower.Add((vector3S[HumanBodyBones.LeftHand].Position -
                                   vector3S[HumanBodyBones.LeftLowerArm].Position).magnitude);
                    rightLower.Add((vector3S[HumanBodyBones.RightHand].Position -
                                    vector3S[HumanBodyBones.RightLowerArm].Position).magnitude);
                    leftUpper.Add((vector3S[HumanBodyBones.LeftLowerArm].Position -
                                   vector3S[HumanBodyBones.LeftUpperArm].Position).magnitude);
                    rightUpper.Add((vector3S[HumanBodyBones.RightLowerArm].Position -
                                    vector3S[HumanBodyBones.RightUpperArm].Position).magnitude);
                    leftLegLower.Add((vector3S[HumanBodyBones.LeftFoot].Position -
                                      vector3S[HumanBodyBones.LeftLowerLeg].Position).magnitude);
                    rightLegLower.Add((vector3S[HumanBodyBones.RightFoot].Position -
                                       vector3S[HumanBodyBones.RightLowerLeg].Position).magnitude);
                    leftLegUpper.Add((vector3S[HumanBodyBones.LeftLowerLeg].Position -
                                      vector3S[HumanBodyBones.LeftUpperLeg].Position).magnitude);
                    rightLegUpper.Add((vector3S[HumanBodyBones.RightLowerLeg].Position -
                                       vector3S[HumanBodyBones.RightUpperLeg].Position).magnitude);
                }

                leftLower.Sort();
                rightLower.Sort();
                leftUpper.Sort();
                rightUpper.Sort();
                leftLegLower.Sort();
                rightLegLower.Sort();
                leftLegUpper.Sort();
                rightLegUpper.Sort();

                // The median is taken only with more than two frames. Otherwise each segment
                // defaults to 1, so the result is 1 / 2.9298482 ≈ 0.341.
                float lowerLeftMedian = leftLower.Count > 2 ? leftLower[leftLower.Count / 2] : 1f;
                float lowerRightMedian = rightLower.Count > 2 ? rightLower[rightLower.Count / 2] : 1f;
                float upperLeftMedian = leftUpper.Count > 2 ? leftUpper[leftUpper.Count / 2] : 1f;
                float upperRightMedian = rightUpper.Count > 2 ? rightUpper[rightUpper.Count / 2] : 1f;
                float leftLegLowerMedian = leftLegLower.Count > 2 ? leftLegLower[leftLegLower.Count / 2] : 1f;
                float rightLegLowerMedian = rightLegLower.Count > 2 ? rightLegLower[rightLegLower.Count / 2] : 1f;
                float leftLegUpperMedian = leftLegUpper.Count > 2 ? leftLegUpper[leftLegUpper.Count / 2] : 1f;
                float rightLegUpperMedian = rightLegUpper.Count > 2 ? rightLegUpper[rightLegUpper.Count / 2] : 1f;

                // Dividing each of the eight medians by 8 and summing gives their mean.
                float finalMedian = lowerLeftMedian / 8f +
                                    lowerRightMedian / 8f +
                                    upperLeftMedian / 8f +
                                    upperRightMedian / 8f +
                                    leftLegLowerMedian / 8f +
                                    rightLegLowerMedian / 8f +
                                    leftLegUpperMedian / 8f +
                                    rightLegUpperMedian / 8f;
                return 1f / (finalMedian * 2.9298482f);
            }
        }
    }
}

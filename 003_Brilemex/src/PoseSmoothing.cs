/*
 * Finds joint pairs whose length strays from its typical value across a sequence of poses, and
 * zeroes the visibility of both landmarks in each such pair. Both public methods work in two
 * passes. The first pass takes the median distance of every pair over all poses, counting only
 * poses where both landmarks are visible. The second compares each pose's distance with that
 * median. UpdateJointWeights writes each frame back through SetKeyframe, and FilterPoseWeights
 * writes back into the list while keeping the float stored beside each pose.
 */
namespace Brilemex;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoseSmoothing
{
    private static readonly (int, int)[] defaultBonePairs = new[]
    {
        (0, 1), (0, 2), (0, 3), (1, 4), (2, 5),
        (3, 6), (4, 7), (5, 8), (6, 9), (7, 10),
        (7, 34), (8, 11), (8, 37), (9, 12), (9, 13),
        (9, 14), (10, 32), (10, 33), (11, 35), (11, 36),
        (12, 22), (13, 16), (14, 17), (15, 27), (16, 18),
        (17, 19), (18, 20), (19, 21), (27, 28), (27, 29),
        (28, 30), (29, 31),
    };
    private static (int BoneA, int BoneB)[] BonePairs => defaultBonePairs;

    public static void UpdateJointWeights(PoseTrack2 track, float tolerance = 0.4f)
    {
        var medians = new float?[BonePairs.Length];
        // This buffer is reused for every pair, and each frame's entry is overwritten on every
        // pass, so no value carries over from the previous pair.
        var distances = new float?[track.KeyframeView.Count];
        for (var pairIndex = 0; pairIndex < BonePairs.Length; pairIndex++)
        {
            for (var frame = 0; frame < track.KeyframeView.Count; frame++)
                distances[frame] = GetPairDistance(track.KeyframeView[frame].Item2, pairIndex, BonePairs);
            // Frames where either landmark has visibility at or below zero give null and are left
            // out; if none remain, the median stays null and that pair is never an outlier.
            var known = distances.OfType<float>().ToArray();
            medians[pairIndex] = known.Length > 0 ? Median(known) : null;
        }

        for (var frame = 0; frame < track.KeyframeView.Count; frame++)
        {
            var keyframe = track.KeyframeView[frame];

            for (var pairIndex = 0; pairIndex < BonePairs.Length; pairIndex++)
            {
                var distance = GetPairDistance(keyframe.Item2, pairIndex, BonePairs);
                var median = medians[pairIndex];
                // With a median of 10 and the default tolerance of 0.4, distances above 14 or
                // below 6 are outliers. Pairs are checked in order, so once a landmark is zeroed,
                // later pairs that share it get a null distance and are skipped.
                var outlier = distance.HasValue && median.HasValue
                    && (distance > median * (1f + tolerance) || distance < median * (1f - tolerance));

                var (first, second) = BonePairs[pairIndex];
                keyframe.Item2[first] = new Landmark(keyframe.Item2[first].Position, outlier ? 0f : keyframe.Item2[first].Visibility);
                keyframe.Item2[second] = new Landmark(keyframe.Item2[second].Position, outlier ? 0f : keyframe.Item2[second].Visibility);
            }

            track.SetKeyframe(frame, keyframe);
        }
    }
    
    public static void FilterPoseWeights<TPose>(List<(float, TPose)> poses, (int, int)[] pairs, float tolerance = 0.3f)
        where TPose : struct, IItemList
    {
        var medians = new float?[pairs.Length];
        var distances = new float?[poses.Count];
        for (var pairIndex = 0; pairIndex < pairs.Length; pairIndex++)
        {
            for (var poseIndex = 0; poseIndex < poses.Count; poseIndex++)
                distances[poseIndex] = GetPairDistance(poses[poseIndex].Item2, pairIndex, pairs);
            var known = distances.OfType<float>().ToArray();
            medians[pairIndex] = known.Length > 0 ? Median(known) : null;
        }

        for (var poseIndex = 0; poseIndex < poses.Count; poseIndex++)
        {
            var pose = poses[poseIndex].Item2;
            var dominance = poses[poseIndex].Item1;

            for (var pairIndex = 0; pairIndex < pairs.Length; pairIndex++)
            {
                var distance = GetPairDistance(pose, pairIndex, pairs);
                var median = medians[pairIndex];
                var outlier = distance.HasValue && median.HasValue
                    && (distance > median * (1f + tolerance) || distance < median * (1f - tolerance));

                var (first, second) = pairs[pairIndex];
                pose[first] = new Landmark(pose[first].Position, outlier ? 0f : pose[first].Visibility);
                pose[second] = new Landmark(pose[second].Position, outlier ? 0f : pose[second].Visibility);
            }

            // The pose is a struct copy taken from the list, so it must be stored back or the
            // zeroed visibilities are lost.
            poses[poseIndex] = (dominance, pose);
        }
    }

    private static float? GetPairDistance<TPose>(TPose pose, int pairIndex, (int, int)[] pairs)
        where TPose : struct, IItemList
    {
        var (first, second) = pairs[pairIndex];
        return LandmarkDistance(pose[first], pose[second]);
    }

    private static float? LandmarkDistance(Landmark first, Landmark second)
    {
        // The pair then has no distance, which keeps it out of both the medians and the outlier
        // checks.
        if (first.Visibility <= 0f || second.Visibility <= 0f)
            return null;
        return Vector3.Distance(first.Position, second.Position);
    }

    private static float Median(float[] values)
    {
        // Sorts in place, but callers pass a fresh array from ToArray and never an empty one. For
        // 1, 2, 3, 4 the result is (2 + 3) / 2 = 2.5, and for three values it is the middle one.
        System.Array.Sort(values);
        var count = values.Length;
        return count % 2 != 0 ? values[count / 2] : (values[(count - 1) / 2] + values[count / 2]) / 2f;
    }
}

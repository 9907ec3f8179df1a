/*
 * Stores a 42-landmark skeleton animation as one CurveSet per landmark, so landmark i always maps
 * to Curves[i]. CurvesFromFrames turns (time, Skeleton) frames into per-landmark keys. Those keys
 * either build a new set or overwrite a time range of an existing one, and Sample reads them back
 * into a Skeleton at a given time. Every constructor goes through the array constructor, which
 * enforces the count of 42 and reads the duration from the first landmark's X curve.
 */
namespace Brilemex
{
    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public sealed class LandmarkAnimationSet
    {
        /// <summary>
        /// Starts with 42 keyless CurveSets, so Duration is 0, because LastOrDefault on an empty
        /// key array yields a default Keyframe whose time is 0.
        /// </summary>
        public LandmarkAnimationSet()
            : this(CreateEmptyCurves(42))
        {
        }

        public LandmarkAnimationSet(
            [NotNull] CurveSet[] landmarkAnimations)
        {
            // Other methods index Curves by landmark from 0 to 41, so any other length is rejected
            // here.
            if (landmarkAnimations.Length != 42)
            {
                throw new ArgumentException(
                    $"Expected 42 animations, got {landmarkAnimations.Length}.",
                    nameof(landmarkAnimations));
            }

            curves = landmarkAnimations;
            // All animations are along the same time range -- so choose the last key from an arbitrary animation
            Keyframe lastKey = landmarkAnimations[0].PositionX
                .keys.LastOrDefault();
            // Set once here; later AddFrame or AppendFrames calls leave it unchanged.
            duration = lastKey.time;
        }

        private readonly float duration;

        public float Duration => duration;

        private readonly CurveSet[] curves;

        [NotNull]
        public CurveSet[]
            Curves => curves;

        [NotNull]
        public static LandmarkAnimationSet FromFrames(
            List<(float, Skeleton)> frames)
        {
            return new LandmarkAnimationSet(
                CurvesFromFrames(frames));
        }

        public void AddFrame(
            float time, Skeleton skeleton)
        {
            // Indexes Curves by landmark, so skeleton.Count must not exceed 42 or this throws.
            for (int i = 0; i < skeleton.Count; i++)
            {
                Curves[i]
                    .AddKey(time, skeleton[i]);
            }
        }

        /// <summary>
        /// Builds a new array from each CurveSet's Clone result, and the constructor recomputes
        /// Duration from it.
        /// </summary>
        [NotNull] public LandmarkAnimationSet
            Clone() =>
            new LandmarkAnimationSet(
                Curves
                    .Select(l => l.Clone())
                    .ToArray());

        public Skeleton Sample(float time)
        {
            Skeleton skeleton = default;
            // Starts from a default Skeleton and fills all 42 landmarks, each evaluated from its
            // own CurveSet at the same time.
            for (int i = 0; i < Curves.Length; i++)
            {
                skeleton[i] = Curves[i]
                    .Evaluate(time);
            }
            return skeleton;
        }

        public void AppendFrames(
            float start, float end,
            List<(float, Skeleton)> frames)
        {
            // Builds replacement curves from the frames first, then replaces each landmark's range
            // from start to end with the matching new CurveSet; both arrays hold 42 sets, so the
            // indices line up.
            CurveSet[] landmarkAnimations =
                CurvesFromFrames(frames);
            for (int i = 0; i < Curves.Length; i++)
            {
                Curves[i]
                    .ReplaceRange(start,
                        end, landmarkAnimations[i]);
            }
        }

        private static CurveSet[]
            CreateEmptyCurves(int count)
        {
            CurveSet[] curveSets = new
                CurveSet[count];
            for (int i = 0; i < count; i++)
            {
                curveSets[i] = new CurveSet();
            }
            return curveSets;
        }

        [NotNull] private static CurveSet[]
            CurvesFromFrames(
                [NotNull] List<(float, Skeleton)> frames)
        {
            CurveSet[] curveSets = new
                CurveSet[42];
            for (int i = 0; i < 42; i++)
            {
                curveSets[i] = new CurveSet();
            }

            // Each frame adds one key per landmark to four curves: X, Y and Z position and
            // visibility. Unity's AddKey inserts keys in time order, so frames need not arrive
            // sorted. A skeleton with more than 42 landmarks throws on curveSets[j].
            for (int i = 0; i < frames.Count; i++)
            {
                Skeleton skeleton =
                    frames[i].Item2;
                float time = frames[i].Item1;

                for (int j = 0; j < skeleton.Count; j++)
                {
                    Landmark landmark =
                        skeleton[j];
                    Vector3 position = landmark.Position;
                    float visibility = landmark.Visibility;
                    curveSets[j].PositionX.AddKey(time, position.x);
                    curveSets[j].PositionY.AddKey(time, position.y);
                    curveSets[j].PositionZ.AddKey(time, position.z);
                    curveSets[j].Visibility.AddKey(time, visibility);
                }
            }

            return curveSets;
        }
    }
} // namespace Brilemex

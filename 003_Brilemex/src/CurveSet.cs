/*
 * Holds one landmark's motion as four separate curves, one for each position axis plus one for
 * visibility. AddKey writes a Landmark into all four curves at one time, and Evaluate samples them
 * back into a Landmark. ReplaceRange splices another set's keys into a time window, and Clone
 * gives a copy with its own key data.
 */
using System.Collections.Generic;

using UnityEngine;

using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class CurveSet
    {
        private AnimationCurve visibility = new();
        private AnimationCurve positionX = new();
        private AnimationCurve positionY = new();
        private AnimationCurve positionZ = new();

        public CurveSet()
        {
        }

        public CurveSet
        (
            [NotNull] AnimationCurve x,
            [NotNull] AnimationCurve y,
            [NotNull] AnimationCurve z,
            [NotNull] AnimationCurve visibility
        )
        {
            PositionX = x;
            PositionY = y;
            PositionZ = z;
            Visibility = visibility;
        }

        [NotNull]
        public AnimationCurve Visibility
        {
            get => visibility;
            set => visibility = value;
        }

        [NotNull]
        public AnimationCurve PositionX
        {
            get => positionX;
            set => positionX = value;
        }

        [NotNull]
        public AnimationCurve PositionY
        {
            get => positionY;
            set => positionY = value;
        }

        [NotNull]
        public AnimationCurve PositionZ
        {
            get => positionZ;
            set => positionZ = value;
        }

        /// <summary>
        /// All four SetKey calls use the same time, so the four curves stay keyed in step.
        /// </summary>
        public void AddKey(float time, Landmark landmark)
        {
            CurveKeyUtility.SetKey(PositionX, time, landmark.X);
            CurveKeyUtility.SetKey(PositionY, time, landmark.Y);
            CurveKeyUtility.SetKey(PositionZ, time, landmark.Z);
            CurveKeyUtility.SetKey(Visibility, time, landmark.Visibility);
        }

        [NotNull]
        public CurveSet Clone()
        {
            // Each curve is rebuilt from its key array, so the clone has its own curves and later
            // edits to either set leave the other unchanged.
            return new CurveSet
            (
                new AnimationCurve(PositionX.keys),
                new AnimationCurve(PositionY.keys),
                new AnimationCurve(PositionZ.keys),
                new AnimationCurve(Visibility.keys)
            );
        }

        public Landmark Evaluate(float time)
        {
            return new Landmark
            {
                Position = new Vector3
                (
                    PositionX.Evaluate(time),
                    PositionY.Evaluate(time),
                    PositionZ.Evaluate(time)
                ),
                Visibility = Visibility.Evaluate(time)
            };
        }

        /// <summary>
        /// Visibility is not merged here; only the three position curves take keys from source. One
        /// buffer serves all three calls, which works because MergeKeys clears it first and returns
        /// a copied array.
        /// </summary>
        public void ReplaceRange(float start, float end, CurveSet source)
        {
            List<Keyframe> buffer = new();
            PositionX.keys = MergeKeys(start, end, PositionX, source.PositionX, buffer);
            PositionY.keys = MergeKeys(start, end, PositionY, source.PositionY, buffer);
            PositionZ.keys = MergeKeys(start, end, PositionZ, source.PositionZ, buffer);
        }

        /// <summary>
        /// Keeps the target keys at or outside the window and adds the source keys strictly inside
        /// it, so keys on the boundary always come from target. For start 1 and end 3, target keys
        /// 0,1,2,3,4 and source keys 1,1.5,2.5,3 give 0,1,3,4 followed by 1.5,2.5.
        /// </summary>
        private Keyframe[] MergeKeys(float start, float end, AnimationCurve target, AnimationCurve source, List<Keyframe> buffer)
        {
            buffer.Clear();
            foreach (Keyframe targetKey in target.keys)
            {
                if (targetKey.time > start && targetKey.time < end) { continue; }
                buffer.Add(targetKey);
            }

            foreach (Keyframe sourceKey in source.keys)
            {
                if (sourceKey.time <= start || sourceKey.time >= end) { continue; }
                buffer.Add(sourceKey);
            }

            return buffer.ToArray();
        }
    }
}

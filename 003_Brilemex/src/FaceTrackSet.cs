/*
 * Records a face as animated position curves for 42 landmarks, one set of curves per landmark, in
 * meters and Unity coordinates. SetFrame and OffsetFrame key every landmark at one time and raise
 * PeakValue to the latest time seen. EvaluateAt samples all the curves back into a Skeleton.
 */
using System;

using UnityEngine;

using Brilemex.Serialization;
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class FaceTrackSet
    {
        private const int LandmarkCount = 42;

        [NotNull]
        private readonly PositionCurves[] positionCurves;
        private float peakValue;

        public FaceTrackSet()
        {
            positionCurves = new PositionCurves[LandmarkCount];
            for (Int32 index = 0; index < LandmarkCount; index++) { positionCurves[index] = new PositionCurves(PositionUnit.Meter, CoordinateSystem.Unity); }
        }

        public float PeakValue
        {
            get => peakValue;
            private set => peakValue = value;
        }

        public void SetFrame(Single time, Skeleton skeleton)
        {
            for (Int32 index = 0; index < LandmarkCount; index++) { positionCurves[index].SetKey(time, skeleton[index].Position); }
            // PeakValue only grows, so frames written out of order still leave it at the largest
            // time keyed.
            PeakValue = Mathf.Max(PeakValue, time);
        }

        public void OffsetFrame(Single time, Skeleton skeleton)
        {
            for (Int32 index = 0; index < LandmarkCount; index++) { positionCurves[index].OffsetKey(time, skeleton[index].Position); }
            PeakValue = Mathf.Max(PeakValue, time);
        }

        public void Reset()
        {
            for (Int32 index = 0; index < LandmarkCount; index++) { positionCurves[index].ResetTangents(); }
            // The keys stay in the curves; only the tangents are reset, and the peak time returns
            // to zero.
            PeakValue = 0;
        }

        public Skeleton EvaluateAt(Single time)
        {
            Skeleton skeleton = new Skeleton();
            // Visibility is fixed at 1 because these curves carry position only.
            for (Int32 index = 0; index < LandmarkCount; index++) { skeleton[index] = new Landmark(positionCurves[index].EvaluateAt(time).ToVector3(), 1f); }
            return skeleton;
        }
    }
}

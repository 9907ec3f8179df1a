/*
 * Wraps a fixed set of fifteen blend-shape animation curves keyed by face blend shape, and
 * converts to and from LipSyncAnimation. The dictionary is held by reference in both directions,
 * so ToLipSyncAnimation hands on the same curve objects that ResetTangents and ClearRange edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Brilemex.Serialization;
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class BlendShapeCurves
    {
        public const int RequiredShapeCount = 15;

        [NotNull]
        private readonly Dictionary<FaceBlendShape, AnimationCurve> blendShapes;

        public BlendShapeCurves([NotNull] Dictionary<FaceBlendShape, AnimationCurve> blendShapes)
        {
            // Only the entry count is checked, not which shapes are present, and the dictionary is
            // stored as given rather than copied.
            if (blendShapes.Count != RequiredShapeCount) { throw new ArgumentException(null, nameof(blendShapes)); }
            this.blendShapes = blendShapes;
        }

        [NotNull]
        public IReadOnlyDictionary<FaceBlendShape, AnimationCurve> BlendShapes => blendShapes;

        public float Duration
        {
            get
            {
                if (BlendShapes.Count < 0) { return 0; }
                // The length comes only from the first curve's last key time, which assumes every
                // curve spans the same time; a first curve keyed at 0 and 2.5 gives 2.5.
                AnimationCurve curve = BlendShapes.First().Value;
                if (curve.length == 0) { return 0; }
                return curve[curve.length - 1].time;
            }
        }

        [NotNull]
        public static BlendShapeCurves FromLipSyncAnimation([NotNull] LipSyncAnimation animation)
        {
            return new BlendShapeCurves(animation.BlendShapes);
        }

        public void ResetTangents()
        {
            foreach ((_, AnimationCurve animationCurve) in BlendShapes) { CurveKeyUtility.ResetTangents(animationCurve); }
        }

        public void ClearRange(float start, float end)
        {
            foreach ((_, AnimationCurve animationCurve) in BlendShapes) { CurveKeyUtility.ClearRange(animationCurve, start, end); }
        }

        [NotNull]
        public LipSyncAnimation ToLipSyncAnimation()
        {
            return new LipSyncAnimation
            {
                BlendShapes = blendShapes
            };
        }
    }
}

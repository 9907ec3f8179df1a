/*
 * Converts viseme weights held in a FaceBlendShapeValues into weights on other face shapes, and
 * writes the results back into the same object. A static table maps each viseme to a list of
 * target shapes with multipliers. ApplyBlendWeights first clears a static cache that holds one
 * list per shape. It then appends weight times viseme value for every viseme the input holds,
 * zeroes the BlendShapeTables extra shapes, and finally writes the clamped sum of each list to
 * every shape in BlendShapeTables.Shapes. The cache is shared by every call, and its lists are
 * emptied at the start of each call, so sums never carry over from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public static class BlendShapeCombiner
    {
        /// <summary>
        /// Keyed by viseme, each entry lists target shapes and the fraction of the viseme value
        /// each one receives. viseme_sil maps to an empty array, so silence contributes nothing.
        /// Targets such as mouthFunnel or jawOpen appear under several visemes, so active visemes
        /// add up on them rather than replace one another.
        /// </summary>
        private static readonly IReadOnlyDictionary<FaceBlendShape, IReadOnlyList<BlendShapeWeight>> LEGACY_TO_ARKIT =
            new Dictionary<FaceBlendShape, IReadOnlyList<BlendShapeWeight>>
            {
                [FaceBlendShape.viseme_sil] = Array.Empty<BlendShapeWeight>(),
                [FaceBlendShape.viseme_PP] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthRollUpper, 1.0f),
                    new BlendShapeWeight(FaceBlendShape.mouthRollLower, 0.400f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 0.600f),
                    new BlendShapeWeight(FaceBlendShape.mouthClose, 0.150f),
                },
                [FaceBlendShape.viseme_FF] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthUpperUp_R, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthUpperUp_L, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthShrugUpper, 0.40f),
                    new BlendShapeWeight(FaceBlendShape.mouthShrugLower, 0.175f),
                    new BlendShapeWeight(FaceBlendShape.mouthPucker, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 0.20f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_L, 0.20f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_R, 0.20f),
                },
                [FaceBlendShape.viseme_TH] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthPucker, 0.45f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 0.35f),
                },
                [FaceBlendShape.viseme_DD] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthFrown_R, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthFrown_L, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthPucker, 0.40f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 0.875f),
                },
                [FaceBlendShape.viseme_kk] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthLowerDown_R, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthLowerDown_L, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthShrugUpper, 0.20f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 0.175f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 0.15f),
                },
                [FaceBlendShape.viseme_CH] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_R, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_L, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 1f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 0.30f),
                },
                [FaceBlendShape.viseme_SS] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthStretch_R, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthStretch_L, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_R, 0.55f),
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_L, 0.55f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_R, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_L, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 0.60f),
                },
                [FaceBlendShape.viseme_nn] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_R, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_L, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthFrown_R, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthFrown_L, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthRight, 0.20f),
                    new BlendShapeWeight(FaceBlendShape.mouthLeft, 0.20f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 1f),
                },
                [FaceBlendShape.viseme_RR] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_R, 0.40f),
                    new BlendShapeWeight(FaceBlendShape.mouthDimple_L, 0.40f),
                    new BlendShapeWeight(FaceBlendShape.mouthFrown_R, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthFrown_L, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 0.175f),
                },
                [FaceBlendShape.viseme_aa] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 0.45f),
                },
                [FaceBlendShape.viseme_E] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthStretch_R, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthStretch_L, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_R, 0.40f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_L, 0.40f),
                    new BlendShapeWeight(FaceBlendShape.mouthRight, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.mouthLeft, 0.30f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 1.00f),
                },
                [FaceBlendShape.viseme_I] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthStretch_R, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthStretch_L, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_R, 0.05f),
                    new BlendShapeWeight(FaceBlendShape.mouthSmile_L, 0.05f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 0.175f),
                },
                [FaceBlendShape.viseme_O] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthPucker, 1.00f),
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 0.35f),
                    new BlendShapeWeight(FaceBlendShape.jawOpen, 1.00f),
                },
                [FaceBlendShape.viseme_U] = new[]
                {
                    new BlendShapeWeight(FaceBlendShape.mouthFunnel, 0.55f),
                }
            };

        /// <summary>
        /// Holds one list per FaceBlendShape, indexed by its int value, collecting every
        /// contribution to that shape during one call. Entries start null and are created on first
        /// use in ApplyBlendWeights.
        /// </summary>
        private static readonly List<float>[] RemappedCache = new List<float>[BlendShapeTables.Count];
        
        /// <summary>
        /// Works in place on blendShapes: viseme values are read first, then extra shapes and
        /// target shapes are overwritten.
        /// </summary>
        public static void ApplyBlendWeights([NotNull] FaceBlendShapeValues blendShapes)
        {
            
            // Prepares the cache before any accumulation: lists are created once and afterwards
            // only cleared, so later calls reuse them. Indices below the int value of browDown_L
            // are not touched by this loop.
            for (FaceBlendShape i = FaceBlendShape.browDown_L; (int) i < BlendShapeTables.Count; i++)
            {
                var remappedCache = RemappedCache;

                if (remappedCache[(int) i] is null)
                {
                    remappedCache[(int) i] = new List<float>();
                }
                    
                RemappedCache[(int) i].Clear();
            }

            // For every shape from viseme_sil up to Count that the input holds, the table indexer
            // is used directly, so each such shape needs a key in LEGACY_TO_ARKIT or the lookup
            // throws KeyNotFoundException.
            for (FaceBlendShape i = FaceBlendShape.viseme_sil; (int) i < BlendShapeTables.Count; i++)
            {
                if (blendShapes.TryGetValue(i, out var value))
                {
                    foreach (var remapData in LEGACY_TO_ARKIT[i])
                    {
                        // Contributions are appended rather than summed in place, so each target's
                        // list ends up with one entry per active viseme that feeds it. Example:
                        // viseme_PP at 50 adds 0.6 × 50 = 30 to mouthFunnel, and viseme_O at 80
                        // adds 0.35 × 80 = 28.
                        RemappedCache[(int) remapData.Shape].Add(remapData.Weight * value);
                    }
                }
            }

            // Extra shapes are zeroed before the Shapes pass, so a shape listed in both ends with
            // the summed value written below.
            foreach (var i in BlendShapeTables.ExtraShapes)
            {
                blendShapes.SetValue(i, 0f);
            }

            // Every shape in Shapes is written, including those no active viseme feeds; those get
            // 0 and lose whatever value they held before the call.
            foreach (var i in BlendShapeTables.Shapes)
            {
                var list = RemappedCache[(int) i];

                // Continuing the example, mouthFunnel gets 30 + 28 = 58. Sums are clamped to
                // 0..100: viseme_E at 90 and viseme_O at 50 both feed jawOpen with weight 1.0,
                // giving 140, which is written as 100.
                blendShapes.SetValue(i, Mathf.Clamp(list.Count > 0 ? list.Sum() : 0f, 0f, 100f));
            }
        }

        /// <summary>
        /// Immutable pair of a target shape and the multiplier applied to a viseme value to get
        /// that shape's contribution.
        /// </summary>
        public sealed class BlendShapeWeight
        {
            private readonly FaceBlendShape shape;
            private readonly float weight;

            /// <summary>
            /// appleName becomes Shape and value becomes Weight; neither is checked or scaled.
            /// </summary>
            public BlendShapeWeight([NotNull] FaceBlendShape appleName, float value)
            {
                shape = appleName;
                weight = value;
            }

            public FaceBlendShape Shape => shape;

            public float Weight => weight;
        }
    }
}

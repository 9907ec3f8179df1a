/*
 * Defines the V7 lip-sync animation record, a list of named blend-shape curves with a duration,
 * and converts a V6 record by copying all three fields.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V7
{
    
    public sealed class LipSyncAnimation
    {
        public int                                              Id         { get; set; }
        [JetBrains.Annotations.NotNull] public List<(string BlendShapeName, AnimationCurve Curve)> BlendShapes { get; set; }
        public float                                            Duration   { get; set; }

        /// <summary>
        /// BlendShapes keeps the same list instance as the V6 record rather than a copy, so edits
        /// to either list affect both.
        /// </summary>
        [JetBrains.Annotations.NotNull] public static LipSyncAnimation Upgrade([JetBrains.Annotations.NotNull] V6.LipSyncAnimation old) => new LipSyncAnimation()
        {
            Id = old.Id,
            BlendShapes = old.BlendShapes,
            Duration = old.Duration,
        };
    }
}

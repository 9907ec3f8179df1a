/*
 * Stores named blend-shape curves and a duration for lip sync. Upgrade converts a V5 record by
 * copying the id, the blend-shape list and the duration unchanged, with no conversion of any
 * field.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V6
{
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public List<ValueTuple<string, AnimationCurve>> BlendShapes { get; set; }
        
        public float Duration { get; set; }
        
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V5.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }
}

/*
 * Holds a lip-sync animation as named blend-shape curves. Upgrade keeps the Id that
 * AnimationBundle.LipSyncAnimationId refers to and assigns the V30 list directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<ValueTuple<string, AnimationCurve>> BlendShapes { get; set; }
        
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V30.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
            };
        }
    }
}

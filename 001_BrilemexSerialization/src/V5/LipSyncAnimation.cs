/*
 * Holds a lip-sync animation by id as a list of named blend-shape curves plus a duration. Upgrade
 * carries all three across and assigns the blend-shape list as the old object returns it, without
 * building a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public List<(string Key, AnimationCurve Value)> BlendShapes { get; set; }

        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V4.LipSyncAnimation old)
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

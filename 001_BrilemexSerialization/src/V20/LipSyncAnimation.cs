/*
 * Version-20 lip-sync animation with an id, named blend-shape curves and a duration. Upgrade
 * copies these and shares the blend-shape list object with the V19 record.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20 {
    public sealed class LipSyncAnimation {
        public int Id { get; set; }
        [NotNull] public List<(string Key, AnimationCurve Value)> BlendShapes {get; set;}
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V19.LipSyncAnimation old) {
            return new LipSyncAnimation {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }
}

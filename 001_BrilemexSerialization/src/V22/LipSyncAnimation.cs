/*
 * Holds a lip-sync animation as an id, a duration and a list of named blend-shape curves; Upgrade
 * assigns all three from the V21 object directly, so the curve list is not rebuilt.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V21.LipSyncAnimation old) => new LipSyncAnimation
        {
            Id = old.Id,
            BlendShapes = old.BlendShapes,
            Duration = old.Duration
        };
    }
}

/*
 * Upgrades a lip-sync animation by copying its Id, Duration and BlendShapes list. The list of name
 * and AnimationCurve pairs is assigned directly, so the blend-shape entries pass through without
 * conversion.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<(string name, AnimationCurve animationCurve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade(
            [NotNull] V16.LipSyncAnimation old
        ) => new LipSyncAnimation
        {
            Id = old.Id,
            BlendShapes = old.BlendShapes,
            Duration = old.Duration,
        };
    }
}

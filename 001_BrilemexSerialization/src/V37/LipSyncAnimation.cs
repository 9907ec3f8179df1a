/*
 * Holds lip-sync blend shape curves keyed by FaceBlendShape. The upgrade keeps only the V36
 * entries whose name contains viseme in any letter case, the opposite of FaceAnimation's filter.
 * It parses each kept name into the enum, and a name with no matching member, or a duplicate,
 * throws.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class LipSyncAnimation
    {
        [NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V36.LipSyncAnimation old) =>
            new LipSyncAnimation()
            {
                BlendShapes = old.BlendShapes.Where(b => b.Item1.Contains("viseme", StringComparison.InvariantCultureIgnoreCase))
                    .ToDictionary(b => (FaceBlendShape)Enum.Parse(typeof(FaceBlendShape), b.Item1), b => b.Item2),
            };
    }
}

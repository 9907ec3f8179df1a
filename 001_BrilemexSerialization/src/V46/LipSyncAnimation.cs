/*
 * Holds lip sync as one animation curve per face blend shape. Upgrade builds a new dictionary,
 * casting each key to this version's FaceBlendShape and reusing each curve.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{
public sealed class LipSyncAnimation
{
    [NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes   { get; set; }

    [NotNull]
    public static LipSyncAnimation Upgrade([NotNull] V45.LipSyncAnimation old) =>
        new LipSyncAnimation
        {
            BlendShapes    = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key,
                                                              k => k.Value),
        };
}
}

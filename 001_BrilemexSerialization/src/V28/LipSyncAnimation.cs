/*
 * Holds a lip-sync take as named blend-shape curves under an Id. Upgrade copies both from V27 and
 * reuses the same list instance, so a change to one record's curves shows in the other.
 */
#nullable enable
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;
using SerializedLipSyncAnimation = Brilemex.Serialization.V27.LipSyncAnimation;

namespace Brilemex.Serialization.V28
{
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public List<(string Name, AnimationCurve Value)> BlendShapes { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] SerializedLipSyncAnimation old) =>
            new LipSyncAnimation
                {
                    Id = old.Id,
                    BlendShapes = old.BlendShapes,
                };
    }
}

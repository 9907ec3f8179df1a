using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Stores curves for each blendshape.
        /// Do not use dictionary due to unity serialization.
        /// </summary>
        [NotNull]
        public List<(string Name, AnimationCurve Curve)> BlendShapes { get; set; }

        public float Duration { get; set; }

        /// <summary>
        /// The blend-shape list is shared with the V7 object, so edits to its entries show up in
        /// both. Duration is copied unchanged.
        /// </summary>
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.LipSyncAnimation old) =>
            new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
    }
}

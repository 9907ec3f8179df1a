/*
 * Holds named blendshape curves, head and body pose animations, muscle curves and a duration, and
 * Upgrade builds it from the V7 record.
 */
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class FacialAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Stores curves for each blendshape.
        /// Do not use dictionary due to unity serialization.
        /// </summary>
        [NotNull]
        public List<(string Name, AnimationCurve Curve)> BlendShapes { get; set; }

        [NotNull]
        public PoseAnimation HeadTransform { get; set; }

        public float Duration { get; set; }

        [NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [NotNull]
        public PoseAnimation Body { get; set; }

        /// <summary>
        /// BlendShapes, Muscles and Duration are assigned as they are, while both PoseAnimation
        /// fields go through PoseAnimation.Upgrade, which in turn upgrades their position and
        /// rotation parts.
        /// </summary>
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.FacialAnimation old) =>
            new FacialAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                HeadTransform = PoseAnimation.Upgrade(old.HeadTransform),
                Duration = old.Duration,
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body)
            };
    }
}

/*
 * Holds a facial animation by id: named blend-shape curves, a head pose, a duration, an array of
 * muscle curves and a body pose. Upgrade converts the two poses through PoseAnimation.Upgrade,
 * while the blend-shape list and the muscle array are assigned as the old object returns them,
 * with no new collection built here.
 */
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public List<(string Key, AnimationCurve Curve)> BlendShapes { get; set; }
        
        [NotNull]
        public PoseAnimation HeadTransform { get; set; }
        
        public float Duration { get; set; }
        
        [NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [NotNull]
        public PoseAnimation Body { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V4.FacialAnimation old)
        {
            return new FacialAnimation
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
}

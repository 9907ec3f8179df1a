using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V6
{
    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        
        /// <summary>
        /// Each blend shape is stored as a name paired with its curve.
        /// </summary>
        [NotNull]
        public List<ValueTuple<string, AnimationCurve>> BlendShapes { get; set; }
        
        [NotNull]
        public PoseAnimation HeadTransform { get; set; }
        
        /// <summary>
        /// The duration of the animation, in normalized time.
        /// </summary>
        public float Duration { get; set; }
        
        /// <summary>
        /// Upper Body (hands excluded) and neck muscle animation curves.
        /// </summary>
        [NotNull]
        public AnimationCurve[] Muscles { get; set; }
        
        /// <summary>
        /// Lower body and arm poses when recording facial only.
        /// </summary>
        [NotNull]
        public PoseAnimation Body { get; set; }
        
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V5.FacialAnimation old)
        {
            // BlendShapes and Muscles are passed through by reference, so the upgraded record
            // shares those collections with the old one. The two poses are rebuilt through
            // PoseAnimation.Upgrade.
            return new FacialAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                HeadTransform = PoseAnimation.Upgrade(old.HeadTransform),
                Duration = old.Duration,
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body),
            };
        }
    }
}

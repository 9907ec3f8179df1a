/*
 * Defines the V7 facial animation record and builds it from a V6 one. Id, Duration, the
 * BlendShapes list and the Muscles array are carried over as they are, while HeadTransform and
 * Body each go through PoseAnimation.Upgrade.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V7
{
    
    public sealed class FacialAnimation
    {
        public int                                     Id           { get; set; }
        [JetBrains.Annotations.NotNull] public List<(string BlendShapeName, AnimationCurve Curve)> BlendShapes  { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation                                HeadTransform{ get; set; }
        public float                                   Duration     { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve[]                   Muscles   { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation Body { get; set; }
        
        /// <summary>
        /// BlendShapes and Muscles are assigned, not cloned, so the new and old records share the
        /// same list and array, and a change through one shows in the other; a null old throws on
        /// the first member read.
        /// </summary>
        [JetBrains.Annotations.NotNull] public static FacialAnimation Upgrade([JetBrains.Annotations.NotNull] V6.FacialAnimation old) => new FacialAnimation()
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

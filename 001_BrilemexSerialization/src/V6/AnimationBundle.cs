/*
 * Links a take to its animation records by integer id, with one optional id per animation kind
 * plus a list of video ids, and converts a V5 bundle into this shape. Upgrade copies every V5 id
 * as it is and sets the triangulated-pose id to null, because V5 has no such data.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V6
{
    public sealed class AnimationBundle
    {
        [CanBeNull]
        public int? HumanAnimationId { get; set; }
        
        [CanBeNull]
        public int? FacialAnimationId { get; set; }
        
        [CanBeNull]
        public int? LipSyncAnimationId { get; set; }
        
        [CanBeNull]
        public int? AudioClipAnimationId { get; set; }
        
        [CanBeNull]
        public int? TransformAnimationId { get; set; }
        
        // New in take v6
        [CanBeNull]
        public int? TriangulatedPoseAnimationId { get; set; }
        
        /// <summary>
        /// Marked never null; Upgrade takes this list straight from the V5 bundle and does not
        /// build a new list.
        /// </summary>
        [NotNull]
        public List<int> VideoAnimationIds { get; set; }
        
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V5.AnimationBundle old)
        {
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                TriangulatedPoseAnimationId = null,
                VideoAnimationIds = old.VideoAnimationIds,
            };
        }
    }
}

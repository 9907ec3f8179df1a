/*
 * Holds the ids of the animations that make up one take, with one optional id per animation kind
 * plus a list of video ids, and converts the V4 shape field for field. A nullable id that was null
 * in the old bundle stays null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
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

        [NotNull] 
        public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V4.AnimationBundle old)
        {
            // The video id list is taken as old.VideoAnimationIds returns it; no new list is built
            // here.
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                VideoAnimationIds = old.VideoAnimationIds,
            };
        }
    }
}

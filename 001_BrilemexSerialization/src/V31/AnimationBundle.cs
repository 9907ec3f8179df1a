/*
 * Holds the ids of the animations a take uses, and builds the V31 bundle from a V30 one by copying
 * each id unchanged. A null id stays null, and a set id still matches the Id of the upgraded
 * animation.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? WorldPoseAnimationId { get; set; }
        /// <summary>
        /// A take can have many videos, so this is a list. Upgrade assigns the V30 list directly
        /// rather than rebuilding it.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }
        
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V30.AnimationBundle old)
        {
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                WorldPoseAnimationId = old.WorldPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }
}

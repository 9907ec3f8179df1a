/*
 * Holds the optional ids of the human, facial, lip-sync, audio-clip and triangulated-pose
 * animations linked to a clip, plus a list of video animation ids, and builds a V22 bundle from
 * its V21 counterpart. Every value is carried across field by field with no conversion.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        /// <summary>
        /// Null ids stay null, and VideoAnimationIds is assigned from the old bundle directly
        /// rather than rebuilt with Select and ToList the way Clip.Upgrade rebuilds its filter
        /// lists.
        /// </summary>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V21.AnimationBundle old) =>
            new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
    }
}

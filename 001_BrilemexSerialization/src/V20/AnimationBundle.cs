/*
 * Holds the optional ids of the human, facial, lip-sync, audio-clip and triangulated-pose
 * animations, plus a list of video animation ids, and builds a V20 bundle from a V19 one field by
 * field.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20
{
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        /// <summary>
        /// Upgrade assigns the V19 list reference as is, so both bundles share one list instance
        /// and a change through either shows in both.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        /// <summary>
        /// Null ids stay null. A null old throws NullReferenceException on the first read.
        /// </summary>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V19.AnimationBundle old) =>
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

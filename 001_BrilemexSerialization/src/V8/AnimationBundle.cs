/*
 * Holds, for one take, the optional ids of each kind of animation plus a list of video animation
 * ids, and builds itself from the V7 bundle. Upgrade assigns every field straight across with no
 * lookup or validation, so each id keeps exactly the value it had in V7.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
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

        [CanBeNull]
        public int? TriangulatedPoseAnimationId { get; set; }
        
        [NotNull]
        public List<int> VideoAnimationIds { get; set; }

        /// <summary>
        /// A null id in V7 stays null here, and VideoAnimationIds is assigned as it is rather than
        /// rebuilt element by element.
        /// </summary>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] global::Brilemex.Serialization.V7.AnimationBundle old) =>
            new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
    }
}

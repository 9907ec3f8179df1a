/*
 * Holds the optional animation ids for one take in the V17 format. Upgrade builds it from the V16
 * record by copying each id as it is, with no remapping or validation.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V17;

public sealed class AnimationBundle
{
    [CanBeNull] public int? HumanAnimationId { set; get; }
    [CanBeNull] public int? FacialAnimationId { set; get; }
    [CanBeNull] public int? LipSyncAnimationId { set; get; }
    [CanBeNull] public int? AudioClipAnimationId { set; get; }
    [CanBeNull] public int? TriangulatedPoseAnimationId { set; get; }
    /// <summary>
    /// Unlike the nullable ids, this list is assigned straight from the V16 record rather than
    /// rebuilt through an Upgrade.
    /// </summary>
    [NotNull] public List<int> VideoAnimationIds { set; get; }

    [NotNull]
    public static AnimationBundle Upgrade([NotNull] V16.AnimationBundle old) =>
        new()
        {
            HumanAnimationId = old.HumanAnimationId,
            FacialAnimationId = old.FacialAnimationId,
            LipSyncAnimationId = old.LipSyncAnimationId,
            AudioClipAnimationId = old.AudioClipAnimationId,
            TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
            VideoAnimationIds = old.VideoAnimationIds
        };
}

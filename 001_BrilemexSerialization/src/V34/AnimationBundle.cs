/*
 * Holds the optional animation ids a take points to, with one nullable id for each single-track
 * kind plus a list of video ids. Upgrade maps the V33 bundle into this V34 shape by copying each
 * field unchanged.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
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
    public int? WorldPoseAnimationId { get; set; }

    /// <summary>
    /// Upgrade assigns the V33 list directly instead of rebuilding it with Select and ToList.
    /// </summary>
    [NotNull]
    public List<int> VideoAnimationIds { get; set; }

    [NotNull]
    public static AnimationBundle Upgrade([NotNull] V33.AnimationBundle old)
      => new AnimationBundle {
        HumanAnimationId = old.HumanAnimationId,
        FacialAnimationId = old.FacialAnimationId,
        LipSyncAnimationId = old.LipSyncAnimationId,
        AudioClipAnimationId = old.AudioClipAnimationId,
        WorldPoseAnimationId = old.WorldPoseAnimationId,
        VideoAnimationIds = old.VideoAnimationIds };
  }
}

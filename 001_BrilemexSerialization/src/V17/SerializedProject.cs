/*
 * Root of a V17 project: a list for each animation kind, the Brilemexs, the takes, a timeline and
 * the next take number. Upgrade turns a whole V16 project into V17 by passing each list element
 * through its type's Upgrade and building new lists. As a result, nested records come out as V17
 * types all the way down. Order within each list is kept, because Select and ToList preserve it.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V17;

public sealed class SerializedProject
{
    [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
    [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
    [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
    [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
    [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
    [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
    /// <summary>
    /// Copied as it is, so take numbering continues from where the V16 project left off.
    /// </summary>
    public int NextAvailableTakeNumber { get; set; }
    [NotNull] public List<Brilemex> Brilemexs { get; set; }
    [NotNull] public List<Take> Takes { get; set; }
    [NotNull] public Timeline Timeline { get; set; }

    [NotNull]
    public static SerializedProject Upgrade([NotNull] V16.SerializedProject old) =>
        new()
        {
            HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
            FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
            LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
            AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
            TriangulatedPoseAnimations = old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade)
                .ToList(),
            VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
            NextAvailableTakeNumber = old.NextAvailableTakeNumber,
            Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
            Takes = old.Takes.Select(Take.Upgrade).ToList(),
            Timeline = Timeline.Upgrade(old.Timeline)
        };
}

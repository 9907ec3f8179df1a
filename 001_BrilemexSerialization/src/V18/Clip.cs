/*
 * Holds one V18 clip: a cropped range of a take, recording settings, a list for each filter kind,
 * an optional sample animation bundle, a Brilemex id, a begin time and group ids. Upgrade builds
 * it from a V17 clip. The settings, each filter list and the bundle go through their V18 Upgrade
 * methods, while plain values and the group id list are copied.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public sealed class Clip
{
    public int Id { set; get; }
    [NotNull] public string Name { set; get; }
    public float CroppedStart { set; get; }
    public float CroppedEnd { set; get; }
    [NotNull] public RecordingSettings RecordingSettings { set; get; }
    /// <summary>
    /// Each filter kind has its own list, which Upgrade rebuilds element by element with the order
    /// kept.
    /// </summary>
    [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { set; get; }
    [NotNull] public List<LipSyncFilter> LipSyncFilters { set; get; }
    [NotNull] public List<MedianFilter> MedianFilters { set; get; }
    [NotNull] public List<OneEuroFilter> OneEuroFilters { set; get; }
    [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { set; get; }
    public int TakeReferenceId { set; get; }
    /// <summary>
    /// May be null; Upgrade keeps a null sample null instead of passing it to
    /// AnimationBundle.Upgrade.
    /// </summary>
    [CanBeNull] public AnimationBundle AnimationBundleSample { set; get; }
    public int? BrilemexId { set; get; }
    public float Begin { set; get; }
    /// <summary>
    /// Assigned directly from V17, not rebuilt.
    /// </summary>
    [NotNull] public List<int> GroupIds { set; get; }
    public bool IsPose { set; get; }

    [NotNull]
    public static Clip Upgrade([NotNull] V17.Clip old) => new()
    {
        Id = old.Id,
        Name = old.Name,
        CroppedStart = old.CroppedStart,
        CroppedEnd = old.CroppedEnd,
        RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
        KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
        LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
        MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
        OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
        RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
        TakeReferenceId = old.TakeReferenceId,
        AnimationBundleSample = old.AnimationBundleSample == null
            ? null
            : AnimationBundle.Upgrade(old.AnimationBundleSample),
        BrilemexId = old.BrilemexId,
        Begin = old.Begin,
        GroupIds = old.GroupIds,
        IsPose = old.IsPose
    };
}

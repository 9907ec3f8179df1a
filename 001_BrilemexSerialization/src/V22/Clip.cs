/*
 * Describes one clip placed on a track: its name, crop bounds, start time, recording settings,
 * per-clip filter lists, linked take and group ids, and an optional sampled animation bundle.
 * Upgrade converts a V21 clip by sending each nested object through its own V22 Upgrade,
 * rebuilding the five filter lists as new lists, and carrying scalars, ids and GroupIds across
 * unchanged. Track.Upgrade calls it for every clip on a track.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class Clip
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        /// <summary>
        /// Each filter kind has its own list; Upgrade rebuilds each with Select and ToList, keeping
        /// order, so a two-item V21 list becomes a new two-item V22 list.
        /// </summary>
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        public int TakeReferenceId { get; set; }
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        /// <summary>
        /// Assigned from the old clip directly in Upgrade rather than rebuilt.
        /// </summary>
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }

        /// <summary>
        /// RecordingSettings and the five filter lists are read without null checks, so a null in
        /// any of them ends the whole upgrade with an exception; only AnimationBundleSample is
        /// checked, and it stays null when the old clip had none.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V21.Clip old) => new Clip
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
}

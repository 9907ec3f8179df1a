/*
 * V21 clip: a named, cropped segment that refers to a take by TakeReferenceId and carries
 * recording settings, five lists of filter settings, an optional animation bundle sample, group
 * ids and a pose flag. Upgrade from V20 copies scalars directly. It converts each filter list
 * element by element through the V21 filter Upgrade methods, keeping order and count, and converts
 * the settings and the sample bundle as well.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class Clip
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        /// <summary>
        /// Each filter list is rebuilt with Select and ToList, so a null V20 list throws
        /// ArgumentNullException.
        /// </summary>
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// Optional. A null V20 sample stays null, and any other value goes through
        /// V21.AnimationBundle.Upgrade.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        /// <summary>
        /// Upgrade assigns the V20 list reference, so both clips share one GroupIds list.
        /// </summary>
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }

        /// <summary>
        /// CroppedStart, CroppedEnd and Begin are copied as stored, with no range check between
        /// them.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V20.Clip old) => new Clip
        {
            Id = old.Id,
            Name = old.Name,
            CroppedStart = old.CroppedStart,
            CroppedEnd = old.CroppedEnd,
            RecordingSettings = V21.RecordingSettings.Upgrade(old.RecordingSettings),
            KeyframeReductionFilters =
                old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
            LipSyncFilters = old.LipSyncFilters.Select(V21.LipSyncFilter.Upgrade).ToList(),
            MedianFilters = old.MedianFilters.Select(V21.MedianFilter.Upgrade).ToList(),
            OneEuroFilters = old.OneEuroFilters.Select(V21.OneEuroFilter.Upgrade).ToList(),
            RemoveFootSlidingFilters =
                old.RemoveFootSlidingFilters.Select(V21.RemoveFootSlidingFilter.Upgrade).ToList(),
            TakeReferenceId = old.TakeReferenceId,
            AnimationBundleSample = old.AnimationBundleSample == null ? null : V21.AnimationBundle.Upgrade(old.AnimationBundleSample),
            BrilemexId = old.BrilemexId,
            Begin = old.Begin,
            GroupIds = old.GroupIds,
            IsPose = old.IsPose
        };
    }
}

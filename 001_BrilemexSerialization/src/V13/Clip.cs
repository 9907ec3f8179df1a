/*
 * The version 13 form of a clip on a track. Upgrade copies the id, name, crop bounds, references
 * and start. It converts the settings and each filter list element by element through the matching
 * version 13 Upgrade. The sample bundle is converted only when it is present, and the new IsPose
 * flag is given a fixed value.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class Clip
    {
        public int Id { get; set; }

        [NotNull] public string Name { get; set; }

        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }

        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }

        public int TakeReferenceId { get; set; }
        /// <summary>
        /// May be null. Upgrade calls AnimationBundle.Upgrade only when the old sample exists and
        /// otherwise leaves this null.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        /// <summary>
        /// Upgrade assigns the old list object itself rather than a copy, so the old and new clips
        /// share one List&lt;int&gt;, and a change through either shows in both.
        /// </summary>
        [NotNull] public List<int> GroupIds { get; set; }
        /// <summary>
        /// Every clip produced by Upgrade has this set to false, whatever the old clip held.
        /// </summary>
        public bool IsPose { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V12.Clip old) =>
            new()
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
                AnimationBundleSample = old.AnimationBundleSample != null
                    ? AnimationBundle.Upgrade(old.AnimationBundleSample)
                    : null,
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,
                IsPose = false
            };
    }
}

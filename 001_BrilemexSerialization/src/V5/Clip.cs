/*
 * Describes one clip on a timeline track: its name, crop range, Begin value, recording settings,
 * the filters applied to it in five typed lists, and an optional sample bundle of animation ids.
 * Upgrade rebuilds every nested part through that part's own V5 Upgrade method, so a change to any
 * filter or settings type flows through here.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class Clip
    {
        [NotNull]
        public string Name { get; set; }
        
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        [NotNull]
        public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        
        [NotNull]
        public List<LipSyncFilter> LipSyncFilters { get; set; }
        
        [NotNull]
        public List<MedianFilter> MedianFilters { get; set; }
        
        [NotNull]
        public List<OneEuroFilter> OneEuroFilters { get; set; }
        
        [NotNull]
        public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }

        public int TakeReferenceId { get; set; }
        
        /// <summary>
        /// A null sample stays null on upgrade, and a non-null one is converted with
        /// AnimationBundle.Upgrade; the check is needed because that method reads the old bundle's
        /// members directly and would throw on null.
        /// </summary>
        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }
        
        public int? AnimatableId { get; set; }
        
        public float Begin { get; set; }
        
        [NotNull]
        public static Clip Upgrade([NotNull] V4.Clip old)
        {
            // Each filter list is mapped element by element with Select and materialized with
            // ToList, which gives fresh lists in the same order. A null list in the old clip makes
            // Select throw ArgumentNullException, so all five lists must be present.
            return new Clip
            {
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
                AnimationBundleSample = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
                AnimatableId = old.AnimatableId,
                Begin = old.Begin
            };
        }
    }
}

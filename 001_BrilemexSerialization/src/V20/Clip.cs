/*
 * Version-20 clip record for one item on a timeline track. It holds crop bounds, recording
 * settings, five kinds of filter lists, a take reference, an optional sampled animation bundle and
 * group membership. Upgrade builds it from a V19 clip. Nested objects go through their own V20
 * Upgrade methods, while scalars, the name and the GroupIds list are carried over as they are.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class Clip {
        /// <summary>
        ///     A clip ID that is highly likely to be unique within a project.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        ///     A friendly name that indicates the clip data with it's content type.
        /// </summary>
        [NotNull] public string Name { get; set; }
        /// <summary>
        /// Both crop values are copied without checks, so Upgrade does not enforce any order
        /// between start and end.
        /// </summary>
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        /// <summary>
        ///     Indicates a take reference ID with which this clip is associated with.
        /// </summary>
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// Optional; Upgrade keeps null as null and only converts a sample that is present.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        /// <summary>
        /// Nullable, so an old clip with no id keeps null rather than getting zero.
        /// </summary>
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        /// <summary>
        /// Upgrade assigns the old list object, so changing group ids on either clip changes both.
        /// </summary>
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V19.Clip old) {
            // Each filter list is projected element by element, so the count and order of filters
            // are kept. A null old list would make Select throw, which is why the lists are marked
            // NotNull.
            return new Clip {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
                LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade)
                    .ToList(),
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
}

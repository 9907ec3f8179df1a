/*
 * Converts one V16 timeline clip into its V17 form. Clip.Upgrade copies the clip's scalar fields
 * and rebuilds each of the five filter lists element by element through the matching V17 filter's
 * Upgrade. It converts the recording settings and the optional animation bundle sample through
 * their own Upgrade methods.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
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
        /// May be null. Upgrade checks it first because AnimationBundle.Upgrade takes a NotNull
        /// argument, so a clip without a sample stays without one.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        /// <summary>
        /// Nullable; a clip with no Brilemex reference keeps null after the upgrade.
        /// </summary>
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }

        /// <summary>
        /// Filter lists keep their order and count. GroupIds is assigned from the old clip as a
        /// whole rather than copied element by element.
        /// </summary>
        [NotNull]
        public static Clip Upgrade(
            [NotNull] V16.Clip old
        ) => new Clip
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
            AnimationBundleSample = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
            BrilemexId = old.BrilemexId,
            Begin = old.Begin,
            GroupIds = old.GroupIds,
            IsPose = old.IsPose,
        };
    }
}

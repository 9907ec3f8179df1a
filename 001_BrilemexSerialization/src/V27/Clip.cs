/*
 * Upgrades a version 26 clip to version 27 in one object initializer. The recording settings, the
 * five filter lists and the reach and salient animation lists each go through the Upgrade of their
 * version 27 type. The lists come out as new lists of the same length and order.
 * AnimationBundleSample is the only member tested for null. GroupIds and RestingFaceBlendShapes
 * are assigned directly without any Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V27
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
        /// <summary>
        /// Unlike BrilemexId this is not nullable. It is copied without checking that a take with
        /// this id exists.
        /// </summary>
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// This may be null. Upgrade keeps null as null rather than passing it to
        /// AnimationBundle.Upgrade.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }
        [NotNull] public float[] RestingFaceBlendShapes { get; set; }
        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull] public List<SalientAnimation> SalientAnimations { get; set; }

        /// <summary>
        /// Filters are rebuilt in five separate lists by kind, so a filter keeps its position only
        /// within the list for its own kind.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V26.Clip old) =>
            new Clip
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
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList()
            };
    }
}

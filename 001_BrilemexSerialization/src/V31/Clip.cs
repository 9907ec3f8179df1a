/*
 * Holds one clip in the version 31 format and builds it from its version 30 counterpart. Upgrade
 * copies ids, the name, frame values, flags and the two Vector3 offsets directly. It converts the
 * recording settings, each filter list and the reach and salient animation lists through the
 * matching Upgrade methods into new lists, and it upgrades the animation bundle only when that
 * bundle is not null. GroupIds and RestingFaceBlendShapes are assigned by reference, so the
 * upgraded clip and the old clip share those two collections, and a change made through one is
 * seen through the other.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V31
{
    public sealed class Clip
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int CroppedStart { get; set; }
        public int CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        /// <summary>
        /// Each filter list is rebuilt element by element, so the upgraded clip owns its filter
        /// lists and holds the objects returned by the filters' Upgrade methods.
        /// </summary>
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// Optional; a null sample in the old clip stays null instead of being passed to
        /// AnimationBundle.Upgrade.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        /// <summary>
        /// Nullable and copied as is, so a missing id in version 30 stays missing here.
        /// </summary>
        public int? BrilemexId { get; set; }
        public int Begin { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }
        [NotNull] public float[] RestingFaceBlendShapes { get; set; }
        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull] public List<SalientAnimation> SalientAnimations { get; set; }
        public Vector3 RotationOffset { get; set; }
        public Vector3 PositionOffset { get; set; }
        
        [NotNull] public static Clip Upgrade([NotNull] V30.Clip old) =>
            new Clip
            {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade)
                    .ToList(),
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
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset
            };
    }
}

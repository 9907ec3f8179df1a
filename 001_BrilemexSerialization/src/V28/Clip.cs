/*
 * Defines the V28 form of a timeline clip and builds it from a V27 clip. Upgrade multiplies the
 * clip's time values by the given frame rate to turn them into frame numbers. It rebuilds each
 * filter and animation list through that element type's own Upgrade. It copies the rotation and
 * position offsets from the V27 character whose Id matches the clip's BrilemexId. Track.Upgrade
 * calls it once per clip, passing on the character list and frame rate it got from
 * Timeline.Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
{
    public sealed class Clip
    {
        public int Id { get; set; }

        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// Frame number: the V27 start times the frame rate, floored.
        /// </summary>
        public int CroppedStart { get; set; }

        /// <summary>
        /// Frame number: the V27 end times the frame rate, ceiled, so a partial last frame is kept.
        /// </summary>
        public int CroppedEnd { get; set; }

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

        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }

        public int? BrilemexId { get; set; }

        /// <summary>
        /// Frame number: the V27 begin time floored, like CroppedStart.
        /// </summary>
        public int Begin { get; set; }

        [NotNull]
        public List<int> GroupIds { get; set; }

        public bool IsPose { get; set; }

        [NotNull]
        public float[] RestingFaceBlendShapes { get; set; }

        [NotNull]
        public List<ReachAnimation> ReachAnimations { get; set; }

        [NotNull]
        public List<SalientAnimation> SalientAnimations { get; set; }

        /// <summary>
        /// Taken from the matching V27 character, or zero when no character matches.
        /// </summary>
        public Vector3 RotationOffset { get; set; }

        public Vector3 PositionOffset { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V27.Clip old, [NotNull] List <V27.Brilemex> brilemexs, Rational frameRate)
        {
            // Find returns null when no character has the clip's BrilemexId, including when
            // BrilemexId is null, and the offsets then default to zero.
            var brilemex = brilemexs.Find(m => m.Id == old.BrilemexId);

            // If several characters share the Id, Find takes the first one in the list.
            var rotationOffset = brilemex != null ? brilemex.RotationOffset : Vector3.zero;
            var positionOffset = brilemex != null ? brilemex.PositionOffset : Vector3.zero;

            // Floor on the start and ceiling on the end widen the range to whole frames; at 25/1,
            // 0.5 and 1.02 become frames 12 and 26. A null AnimationBundleSample stays null
            // instead of reaching AnimationBundle.Upgrade. GroupIds and RestingFaceBlendShapes are
            // assigned by reference, so the old and new clips share one list and one array.
            // Salient animations get the frame rate so their pose times also become frames.
            return new Clip
            {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = frameRate.FloorToFrames(old.CroppedStart),
                CroppedEnd = frameRate.CeilToFrames(old.CroppedEnd),

                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),

                KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
                LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
                TakeReferenceId = old.TakeReferenceId,
                AnimationBundleSample = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
                BrilemexId = old.BrilemexId,
                Begin = frameRate.FloorToFrames(old.Begin),
                GroupIds = old.GroupIds,
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(
                    a => SalientAnimation.Upgrade(a, frameRate)
                ).ToList(),
                RotationOffset = rotationOffset,
                PositionOffset = positionOffset
            };
        }

    }
}

/*
 * Builds the V4 clip from the V3 clip and moves each clip's original animation bundle into a
 * shared list of takes. Timeline.Upgrade and Track.Upgrade pass one takes list and one nextId
 * counter to every Clip.Upgrade call, in track then clip order. FindOrMakeNewTake reuses a take
 * whose bundle ids equal the clip's original bundle, or else appends a generated take. The clip
 * keeps only that take's Id.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class Clip
    {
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
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? AnimatableId { get; set; }
        public float Begin { get; set; }

        /// <summary>
        /// Each call may append one take and raise nextId by one. A null AnimationBundleSample
        /// stays null. AnimationBundleOriginal must be non-null because the lookup reads it.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] global::Brilemex.Serialization.V3.Clip old, List<Take> takes, ref int nextId) =>
            new Clip
            {
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = Serialization.V4.RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters = old.KeyframeReductionFilters
                    .Select(KeyframeReductionFilter.Upgrade).ToList(),
                LipSyncFilters = old.LipSyncFilters
                    .Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters = old.MedianFilters
                    .Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters = old.OneEuroFilters
                    .Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters = old.RemoveFootSlidingFilters
                    .Select(RemoveFootSlidingFilter.Upgrade).ToList(),
                TakeReferenceId = FindOrMakeNewTake(old, takes, ref nextId).Id,
                AnimationBundleSample = old.AnimationBundleSample == null
                    ? null
                    : AnimationBundle.Upgrade(old.AnimationBundleSample),
                AnimatableId = old.AnimatableId,
                Begin = old.Begin,
            };

        /// <summary>
        /// Returns the first matching take in list order, so when two takes match, the earlier one
        /// wins.
        /// </summary>
        [NotNull]
        private static Take FindOrMakeNewTake([NotNull] global::Brilemex.Serialization.V3.Clip oldClip,
            [NotNull] List<Take> takes, ref int nextId)
        {
            foreach (var take in takes)
            {
                if (!CompareAnimationBundles(oldClip.AnimationBundleOriginal, take.AnimationBundle))
                    continue;
                return take;
            }

            // The counter is post-incremented. With nextId 5, the new take gets Id 5 and the name
            // "Generated Take 5", and nextId becomes 6. Existing Ids are not checked, so the
            // caller must start nextId above all of them to keep ids unique.
            var id = nextId++;
            var newTake = new Take
            {
                Id = id,
                Name = "Generated Take " + id,
                AnimatableId = oldClip.AnimatableId,
                RecordingSettings = Serialization.V4.RecordingSettings.Upgrade(oldClip.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(oldClip.AnimationBundleOriginal),
                In = null,
                Out = null,
                CurrentTime = 0,
                CalibrationTakeReferenceId = -1,
                IsCalibrationTake = false,
            };
            // Appending lets later clips in the same pass find this take instead of making
            // another, as long as its upgraded bundle keeps the original ids.
            takes.Add(newTake);
            return newTake;
        }

        /// <summary>
        /// Two bundles match only if all five single ids are equal and the video id lists hold the
        /// same ids in the same order. For example, [1, 2] against [2, 1] does not match.
        /// </summary>
        private static bool CompareAnimationBundles(
            [NotNull] global::Brilemex.Serialization.V3.AnimationBundle animationBundle1,
            [NotNull] AnimationBundle animationBundle2)
        {
            if (animationBundle1.FacialAnimationId != animationBundle2.FacialAnimationId) return false;
            if (animationBundle1.HumanAnimationId != animationBundle2.HumanAnimationId) return false;
            if (animationBundle1.TransformAnimationId != animationBundle2.TransformAnimationId) return false;
            if (animationBundle1.AudioClipAnimationId != animationBundle2.AudioClipAnimationId) return false;
            if (animationBundle1.LipSyncAnimationId != animationBundle2.LipSyncAnimationId) return false;
            // The count check comes first, so the loop can index the second list with the first
            // list's indexes without going out of range.
            if (animationBundle1.VideoAnimationIds.Count != animationBundle2.VideoAnimationIds.Count) return false;

            for (var i = 0; i < animationBundle1.VideoAnimationIds.Count; i++)
                if (animationBundle1.VideoAnimationIds[i] != animationBundle2.VideoAnimationIds[i])
                    return false;

            return true;
        }
    }
}

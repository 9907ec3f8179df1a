/*
 * Upgrades a serialized timeline from the top down. Timeline.Upgrade maps each track through
 * Track.Upgrade, which maps each clip through Clip.Upgrade, which then upgrades the clip's
 * recording settings, its five filter lists and its optional sampled bundle. Lists are rebuilt
 * with Select and ToList, so the order and count of tracks, clips and filters match the V18
 * source. A null list on this path makes Select throw ArgumentNullException, and a null track or
 * clip throws NullReferenceException inside its Upgrade.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex.Serialization.V19
{
    // Represents a serialized Timeline
    [Serializable]
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// A null In or Out stays null after the upgrade, because both values are copied as they
        /// stand.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] Serialization.V18.Timeline old)
        {
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }

    [Serializable]
    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }
        
        [NotNull]
        public static Track Upgrade([NotNull] Serialization.V18.Track old)
        {
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible
            };
        }
    }

    [Serializable]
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
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        
        public bool IsPose { get; set; }

        /// <summary>
        /// Each filter list is rebuilt element by element. For example, a clip with two median
        /// filters and no one-euro filters upgrades to two MedianFilter entries and an empty
        /// OneEuroFilters list. AnimationBundleSample is upgraded only when present, and that also
        /// resets its FloorOffset to the identity set in AnimationBundle.Upgrade. RecordingSettings
        /// is passed on without a null check, and GroupIds is assigned unchanged.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] Serialization.V18.Clip old)
        {
            return new Clip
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
                IsPose = old.IsPose
            };
        }
    }

    [Serializable]
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }
        
        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] Serialization.V18.KeyframeReductionFilter old)
        {
            return new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
        }
    }

    [Serializable]
    public sealed class LipSyncFilter
    {
        /// <summary>
        /// The filter holds no settings, so this ignores its argument and returns a new instance.
        /// Each V18 entry, even a null one, therefore becomes one non-null entry, and the count in
        /// LipSyncFilters is kept.
        /// </summary>
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] Serialization.V18.LipSyncFilter old)
        {
            return new LipSyncFilter();
        }
    }

    [Serializable]
    public sealed class MedianFilter
    {
        /// <summary>
        /// The type is unsigned, so a negative window size cannot be stored, and the value is
        /// copied without any range check.
        /// </summary>
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] Serialization.V18.MedianFilter old)
        {
            return new MedianFilter
            {
                WindowSize = old.WindowSize
            };
        }
    }

    [Serializable]
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// BodyPart crosses versions through an explicit cast, which for enum types converts by
        /// numeric value and not by member name. The V19 BodyPart numbering must therefore match
        /// the V18 numbering for a filter to keep the same part. The four tuning values are copied
        /// unchanged.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] Serialization.V18.OneEuroFilter old)
        {
            return new OneEuroFilter
            {
                BodyPart = (BodyPart) old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
        }
    }

    [Serializable]
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }
        
        /// <summary>
        /// Threshold and Offset are copied as they stand, with no range checks.
        /// </summary>
        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] Serialization.V18.RemoveFootSlidingFilter old)
        {
            return new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset,
            };
        }
    }
}

/*
 * Upgrades a whole V11 timeline to V12 by walking it from the top down. Timeline.Upgrade maps each
 * track through Track.Upgrade, and that maps each clip through Clip.Upgrade, which calls the
 * recording-settings, filter and animation-bundle upgrades in turn. Lists are rebuilt with Select
 * and ToList, so track, clip and filter order is kept. Apart from two clip fields that get fixed
 * defaults, every value comes from the old object.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V12
{
    public sealed class Timeline
    {
        [NotNull]
        public List<Track> Tracks { get; set; } = null!;

        public float CurrentTime { get; set; }

        /// <summary>
        /// Optional in and out times; a null in the old timeline stays null here.
        /// </summary>
        public float? In { get; set; }

        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V11.Timeline old)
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

    public sealed class Track
    {
        [NotNull]
        public string Name { get; set; } = null!;

        [NotNull]
        public List<Clip> Clips { get; set; } = null!;

        public bool Sampling { get; set; }

        public bool Locked { get; set; }

        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V11.Track old)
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

    public sealed class Clip
    {
        public int Id { get; set; }

        [NotNull]
        public string Name { get; set; } = null!;

        public float CroppedStart { get; set; }

        public float CroppedEnd { get; set; }

        [NotNull]
        public RecordingSettings RecordingSettings { get; set; } = null!;

        [NotNull]
        public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; } = null!;

        [NotNull]
        public List<LipSyncFilter> LipSyncFilters { get; set; } = null!;

        [NotNull]
        public List<MedianFilter> MedianFilters { get; set; } = null!;

        [NotNull]
        public List<OneEuroFilter> OneEuroFilters { get; set; } = null!;

        [NotNull]
        public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; } = null!;

        public int TakeReferenceId { get; set; }

        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }

        public int? BrilemexId { get; set; }

        public float Begin { get; set; }

        [NotNull]
        public List<int> GroupIds { get; set; } = null!;

        [NotNull]
        public static Clip Upgrade([NotNull] V11.Clip old)
        {
            // Id and GroupIds have no V11 source, so every upgraded clip gets Id 0 and an empty
            // group list. RecordingSettings goes from three region flags to the per-bone array.
            // Each filter list is upgraded item by item, and a null old list makes Select throw
            // ArgumentNullException. A null animation bundle sample stays null instead of being
            // passed to AnimationBundle.Upgrade, which would dereference it.
            return new Clip
            {
                Id = 0,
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
                GroupIds = new List<int>()
            };
        }
    }
}

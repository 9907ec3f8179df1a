/*
 * Defines the V15 timeline model and converts it from V14 top-down. Timeline.Upgrade rebuilds its
 * tracks with Track.Upgrade, and each track rebuilds its clips with Clip.Upgrade. Each clip then
 * rebuilds its recording settings, its optional animation bundle sample and five filter lists
 * through the matching Upgrade methods. Lists keep their order and length, so clip positions
 * within a track and filter order within a clip are unchanged. Ids, times and flags are copied as
 * they are.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V15
{
    public sealed class Timeline
    {
        [NotNull]
        public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V14.Timeline old)
        {
            // A null Tracks list on the V14 timeline makes Select throw ArgumentNullException,
            // while an empty one gives an empty V15 list. A null In or Out stays null.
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
        public string Name { get; set; }
        [NotNull]
        public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V14.Track old)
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
        public string Name { get; set; }
        /// <summary>
        /// CroppedStart, CroppedEnd and Begin are copied as plain floats without range checks, so a
        /// crop whose start exceeds its end is carried over.
        /// </summary>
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
        /// The only member of Clip marked CanBeNull. Upgrade maps a null sample to null instead of
        /// passing it to AnimationBundle.Upgrade.
        /// </summary>
        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        [NotNull]
        public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V14.Clip old)
        {
            // The five filter lists are upgraded independently, so a clip with two median filters
            // and no one-euro filters keeps exactly that. TakeReferenceId and BrilemexId are
            // copied unchanged, which keeps the links to the take and the character setup by id.
            // GroupIds is assigned without being rebuilt, unlike the filter lists.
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

    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V14.KeyframeReductionFilter old)
        {
            return new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
        }
    }

    /// <summary>
    /// Has no settings. Upgrade ignores the old instance and returns an empty one, so only the
    /// filter's presence in the list carries over.
    /// </summary>
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V14.LipSyncFilter old)
        {
            return new LipSyncFilter();
        }
    }

    public sealed class MedianFilter
    {
        /// <summary>
        /// Unsigned, so a negative size cannot be stored; zero is copied as it is.
        /// </summary>
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V14.MedianFilter old)
        {
            return new MedianFilter
            {
                WindowSize = old.WindowSize
            };
        }
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V14.OneEuroFilter old)
        {
            // BodyPart is cast from the V14 enum by numeric value, so the V15 member with the same
            // number is chosen. A number with no matching member is still stored without error,
            // because enum casts in C# do not check the value.
            return new OneEuroFilter
            {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
        }
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V14.RemoveFootSlidingFilter old)
        {
            return new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
        }
    }
}

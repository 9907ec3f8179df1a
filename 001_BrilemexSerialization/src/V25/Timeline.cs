/*
 * Defines the version-25 timeline of tracks and clips and upgrades it from version 24.
 * Timeline.Upgrade calls Track.Upgrade for every track, and that calls Clip.Upgrade for every
 * clip. Clip.Upgrade in turn upgrades the recording settings, each filter list and the optional
 * animation bundle through their own Upgrade methods. In V25 clips gain a list of reach
 * animations, which the upgrade always starts empty. ReachAnimation and IntervalWithTransition
 * have no Upgrade of their own.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Linq;

namespace Brilemex.Serialization.V25
{
    public sealed class Timeline
    {
        [NotNull]
        public List<Track> Tracks { get; set; }

        public float CurrentTime { get; set; }

        /// <summary>
        /// Null means no in point is set; In and Out are copied unchanged by the upgrade.
        /// </summary>
        public float? In { get; set; }

        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V24.Timeline old) {
            return  new Timeline {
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

        public bool SamplingAudio { get; set; }

        public bool Expanded { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V24.Track old) {
            return new Track {
                Name = old.Name, 
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                Expanded = old.Expanded
            };
        }
    }

    public sealed class Clip
    {
        public int Id { get; set; }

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
        /// Upgraded only when present; a missing V24 sample stays null.
        /// </summary>
        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }

        public int? BrilemexId { get; set; }

        public float Begin { get; set; }

        /// <summary>
        /// The upgrade assigns the old list itself, so the V24 and V25 clips share one group id
        /// list. The resting face blend shape array is shared the same way.
        /// </summary>
        [NotNull]
        public List<int> GroupIds { get; set; }

        public bool IsPose { get; set; }

        [NotNull]
        public float[] RestingFaceBlendShapes { get; set; }

        /// <summary>
        /// Always a new, empty, non-null list right after upgrade.
        /// </summary>
        [NotNull]
        public List<ReachAnimation> ReachAnimations { get; set; }

        
        /// <summary>
        /// Each filter list keeps its length and order, and each element is upgraded on its own. A
        /// clip with no median filters, for example, gets an empty median list.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V24.Clip old) => new Clip {
            Id = old.Id, 
            Name = old.Name, 
            CroppedStart = old.CroppedStart, 
            CroppedEnd = old.CroppedEnd, 
            RecordingSettings = V25.RecordingSettings.Upgrade(old.RecordingSettings), 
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
            ReachAnimations = new List<ReachAnimation>()
        };
    }

    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }

        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }
    }

    /// <summary>
    /// A struct, so an element read from the Intervals list is a copy. Changing its properties does
    /// not change the stored interval unless the copy is written back.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }

        public float To { get; set; }

        public float TransitionFrom { get; set; }

        public float TransitionTo { get; set; }
    }
}

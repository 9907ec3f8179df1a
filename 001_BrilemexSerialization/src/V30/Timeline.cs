using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V30
{
    /// <summary>
    /// Version 30 timeline. Tracks and their clips are rebuilt in their original order, and In and
    /// Out stay null when they were unset.
    /// </summary>
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; } = null!;
        public float CurrentTime { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V29.Timeline old)
        {
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out,
            };
        }
    }

    /// <summary>
    /// A track carries its clip list and UI state flags. All of them are copied, and each clip is
    /// upgraded individually.
    /// </summary>
    public sealed class Track
    {
        [NotNull] public string Name { get; set; } = null!;
        [NotNull] public List<Clip> Clips { get; set; } = null!;
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }
        public bool SamplingAudio { get; set; }
        public bool ReachTracksExpanded { get; set; }
        public bool SalientTracksExpanded { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V29.Track old)
        {
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientTracksExpanded = old.SalientTracksExpanded,
            };
        }
    }

    /// <summary>
    /// Timeline clip. Every filter list is converted element by element, so the order is preserved,
    /// including the per-bone and per-blend-shape ordering described below.
    /// </summary>
    public sealed class Clip
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; } = null!;

        /// <summary>
        ///     Amount of time that will be clipped (skipped) from the start of
        ///     the animation.
        ///     Means that the start index of the animation will be
        ///     <c>CroppedStart</c>.
        /// </summary>
        public int CroppedStart { get; set; }

        /// <summary>
        ///     End index of the animation. Using the inclusive convention, the
        ///     'End' index is written as End - 1 and the 'Duration'
        ///     corresponds to
        ///     <c>(CroppedEnd - 1) - CroppedStart = CroppedEnd - CroppedStart
        ///     - 1</c>
        /// </summary>
        public int CroppedEnd { get; set; }

        /// <summary>
        ///     Keep track of the animations that were produced for this clip.
        /// </summary>
        [NotNull] public RecordingSettings RecordingSettings { get; set; } = null!;

        /// <summary>
        ///     Apply keyframe reduction filter, one per human bone.
        /// </summary>
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; } = null!;

        /// <summary>
        /// Converted element by element like the other filter lists, so order and count carry over.
        /// </summary>
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; } = null!;

        /// <summary>
        ///     Apply median filter to FACS. One per blend shape.
        /// </summary>
        [NotNull] public List<MedianFilter> MedianFilters { get; set; } = null!;

        /// <summary>
        ///     Apply smooth filter, one per human bone.
        /// </summary>
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; } = null!;

        /// <summary>
        /// Converted element by element like the other filter lists, so order and count carry over.
        /// </summary>
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; } = null!;

        /// <summary>
        ///     Determines which TakeReference is
        ///     sampled to compute the AnimationBundleSample.
        /// </summary>
        public int TakeReferenceId { get; set; }

        /// <summary>
        ///     Cache holding the last computed AnimationBundle sample for this
        ///     clip.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }

        /// <summary>
        ///     Id for the playback root.
        ///     It is used as root for the recorded animation,
        ///     as ad-hoc indicator for pose vs motion in
        ///     take.Timeline.RebuildClips and others, and also for computing
        ///     the
        ///     global position and rotation of MocapPoseAnimations.
        /// </summary>
        public int? BrilemexId { get; set; }

        /// <summary>
        ///     Initial frame for this clip.
        /// </summary>
        public int Begin { get; set; }

        /// <summary>
        /// Shared with the version 29 record, since the reference is assigned rather than copied.
        /// </summary>
        [NotNull] public List<int> GroupIds { get; set; } = null!;

        /// <summary>
        ///     A pose take is recorded from MediaPipe holistics, and is
        ///     sent as a singe frame. After the frame is received, it's
        ///     converted to a clip which is used to compute the AnimationBundle
        ///     for that frame, and should be disposed immediatelly.
        /// </summary>
        public bool IsPose { get; set; }

        /// <summary>
        /// The old array is reused as it is. Its length is not checked against the blend shape
        /// count.
        /// </summary>
        [NotNull] public float[] RestingFaceBlendShapes { get; set; } = null!;
        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; } = null!;
        [NotNull] public List<SalientAnimation> SalientAnimations { get; set; } = null!;
        /// <summary>
        /// Offsets are Unity Vector3 values and are copied by value.
        /// </summary>
        public UnityEngine.Vector3 RotationOffset { get; set; }
        public UnityEngine.Vector3 PositionOffset { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V29.Clip old)
        {
            return new Clip
            {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters =
                    old.KeyframeReductionFilters
                        .Select(KeyframeReductionFilter.Upgrade)
                        .ToList(),
                LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters =
                    old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
                TakeReferenceId = old.TakeReferenceId,
                AnimationBundleSample = old.AnimationBundleSample == null ? null :
                    AnimationBundle.Upgrade(old.AnimationBundleSample),
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset,
            };
        }
    }

    /// <summary>
    /// Target is cast by number from the version 29 enum, so the enum values must line up between
    /// the two versions.
    /// </summary>
    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }

        [NotNull] public List<IntervalWithTransition> Intervals { get; set; } = null!;

        public static ReachAnimation Upgrade(V29.ReachAnimation old)
        {
            return new ReachAnimation
            {
                Target = (ReachTarget)old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList(),
            };
        }
    }

    /// <summary>
    /// A struct, so every upgraded interval is an independent copy. The four bounds are floats and
    /// are not checked for ordering.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V29.IntervalWithTransition old)
        {
            return new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo,
            };
        }
    }
}

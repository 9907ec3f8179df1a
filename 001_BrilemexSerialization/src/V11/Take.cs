/*
 * Converts a version 10 take, with the settings, animation references and mocap intervals it owns,
 * into version 11 form. Take.Upgrade drives the conversion, calling RecordingSettings.Upgrade and
 * AnimationBundle.Upgrade, and Interval.Upgrade for each interval. Plain values and nullable
 * fields are copied directly, so an absent value stays null.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex.Serialization.V11 {
    /// <summary>
    /// Version 11 take. In and Out are optional, and BrilemexId is null when no character is
    /// bound.
    /// </summary>
    public sealed class Take {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// Filled by an explicit nullable cast from the version 10 value; for enum types that cast
        /// keeps the underlying number, not the member name, and null stays null.
        /// </summary>
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        /// <summary>
        /// Rebuilt element by element in Upgrade, giving a new list of new Interval objects in the
        /// same order.
        /// </summary>
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }

        /// <summary>
        /// BrilemexId takes its value from AnimatableId in version 10; the rest of the fields
        /// keep their names.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V10.Take old) => new Take {
            Id = old.Id,
            BrilemexId = old.AnimatableId,
            Name = old.Name,
            In = old.In,
            Out = old.Out,
            CurrentTime = old.CurrentTime,
            RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
            AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
            TakeVideoAnimationType = (TakeVideoAnimationType?)old.TakeVideoAnimationType,
            CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
            CurrentLensPreset = old.CurrentLensPreset,
            HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
        };
    }

    public sealed class Interval {
        /// <summary>
        /// Start and End are copied without checking that Start is no greater than End.
        /// </summary>
        public float Start { get; set; }
        public float End { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V10.Interval old) => new Interval {
            Start = old.Start,
            End = old.End,
        };
    }

    /// <summary>
    /// Seven independent flags, each copied one to one; no combination is rejected.
    /// </summary>
    public sealed class RecordingSettings {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        public bool UpperBody { get; set; }
        public bool Fingers { get; set; }
        public bool LowerBody { get; set; }
        public bool Video { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V10.RecordingSettings old) => new RecordingSettings {
            Facial = old.Facial,
            LipSync = old.LipSync,
            Audio = old.Audio,
            UpperBody = old.UpperBody,
            Fingers = old.Fingers,
            LowerBody = old.LowerBody,
            Video = old.Video,
        };
    }

    /// <summary>
    /// Each single animation reference is an int? copied unchanged, null included. The Ids of the
    /// animation records in SerializedProject are kept as well, so the pairing between the two
    /// survives the upgrade.
    /// </summary>
    public sealed class AnimationBundle {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? TransformAnimationId { get; set; }
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        /// <summary>
        /// Unlike HumanMotionFromMocap, this list is assigned as it comes from version 10 instead
        /// of being rebuilt.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V10.AnimationBundle old) => new AnimationBundle {
            HumanAnimationId = old.HumanAnimationId,
            FacialAnimationId = old.FacialAnimationId,
            LipSyncAnimationId = old.LipSyncAnimationId,
            AudioClipAnimationId = old.AudioClipAnimationId,
            TransformAnimationId = old.TransformAnimationId,
            TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
            VideoAnimationIds = old.VideoAnimationIds,
        };
    }
}

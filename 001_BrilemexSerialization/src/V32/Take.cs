/*
 * Holds the V32 take and the records it owns: the recording settings, the animation bundle and the
 * mocap intervals. Take.Upgrade passes each of these to its own Upgrade and copies the remaining
 * fields directly. Nullable ids stay nullable throughout.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V32
{
    /// <summary>
    /// A recorded take. Its IDs link to a brilemex, a calibration take and the animations listed
    /// in AnimationBundle, so they are copied unchanged to keep those links valid.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }

        /// <summary>
        /// BrilemexId, In, Out and CalibrationTakeReferenceId stay null when they were null in
        /// the old take. No default is substituted.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V31.Take old)
        {
            // HumanMotionFromMocap becomes a new list of new Interval objects in the same order.
            // Name, CurrentLensPreset and CurrentTime are carried over unchanged.
            return new Take()
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = V32.RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = V32.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose,
            };
        }
    }

    /// <summary>
    /// From and To are copied without checking their order, so an interval with From greater than
    /// To passes through as it is.
    /// </summary>
    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V31.Interval old)
        {
            return new Interval()
            {
                From = old.From,
                To = old.To,
            };
        }
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V31.RecordingSettings old)
        {
            // The three flags are plain copies. HumanBones is the same array instance as in the
            // old settings, so its length and per-bone values are whatever V31 held.
            return new RecordingSettings()
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones,
            };
        }
    }

    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? WorldPoseAnimationId { get; set; }
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        /// <summary>
        /// Each optional animation id is copied as is, and a null id stays null, meaning no
        /// animation of that kind. VideoAnimationIds is the same list instance as in the old
        /// bundle, so adding or removing an id through either object affects both.
        /// </summary>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V31.AnimationBundle old)
        {
            return new AnimationBundle()
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                WorldPoseAnimationId = old.WorldPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds,
            };
        }
    }
}

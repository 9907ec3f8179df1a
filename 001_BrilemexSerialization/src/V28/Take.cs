/*
 * Describes a recorded take and the records it points at, and upgrades it from V27. Take.Upgrade
 * receives the project frame rate and uses it to turn the V27 In, Out and mocap interval values
 * into frame numbers. In is floored, Out is ceiled and interval bounds are rounded.
 * RecordingSettings and AnimationBundle are rebuilt without any rate, and CurrentTime is copied
 * unconverted.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using SerializedTake = Brilemex.Serialization.V27.Take;
using SerializedRecordingSettings = Brilemex.Serialization.V27.RecordingSettings;
using SerializedInterval = Brilemex.Serialization.V27.Interval;
using SerializedAnimationBundle = Brilemex.Serialization.V27.AnimationBundle;

namespace Brilemex.Serialization.V28
{
    public sealed class Take
    {
        public int Id { get; set; }

        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// Refers to a Brilemex by its Id, which Brilemex.Upgrade also copies unchanged; it is null
        /// when the V27 take had none.
        /// </summary>
        public int? BrilemexId { get; set; }

        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }

        /// <summary>
        /// Comes from the V27 value through FloorToFrames, while Out goes through CeilToFrames, so
        /// the start is pushed down and the end up instead of both going to the nearest frame; a
        /// null stays null.
        /// </summary>
        public int? In { get; set; }

        public int? Out { get; set; }

        /// <summary>
        /// Left unconverted by Upgrade, unlike In and Out, so it keeps the V27 units.
        /// </summary>
        public float CurrentTime { get; set; }

        /// <summary>
        /// Id of another take, copied as it is; Take Ids are copied unchanged too, so the reference
        /// still names the same take.
        /// </summary>
        public int? CalibrationTakeReferenceId { get; set; }

        [NotNull]
        public string CurrentLensPreset { get; set; }

        [NotNull]
        public List<Interval> HumanMotionFromMocap { get; set; }

        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] SerializedTake old, Rational frameRate) =>
            new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = frameRate.FloorToFrames(old.In),
                Out = frameRate.CeilToFrames(old.Out),
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap
                    .Select(i => Interval.Upgrade(i, frameRate)).ToList(),
                IsPose = old.IsPose,
            };
    }

    /// <summary>
    /// A frame range whose two ends are both rounded to the nearest frame, unlike a take's In and
    /// Out, which are floored and ceiled.
    /// </summary>
    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] SerializedInterval old, Rational frameRate) =>
            new Interval
            {
                From = frameRate.RoundToFrames(old.From),
                To = frameRate.RoundToFrames(old.To),
            };
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }

        /// <summary>
        /// After Upgrade this is the same array as in the V27 record, so its length and bone order
        /// carry over unchanged.
        /// </summary>
        [NotNull]
        public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] SerializedRecordingSettings old) =>
            new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones,
            };
    }

    /// <summary>
    /// Refers to animations by Id instead of holding them. Each Id is copied unchanged, as are the
    /// Id fields of the project's animation lists, so every reference still resolves to the same
    /// animation. VideoAnimationIds is the V27 list instance itself.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull]
        public int? HumanAnimationId { get; set; }

        [CanBeNull]
        public int? FacialAnimationId { get; set; }

        [CanBeNull]
        public int? LipSyncAnimationId { get; set; }

        [CanBeNull]
        public int? AudioClipAnimationId { get; set; }

        [CanBeNull]
        public int? WorldPoseAnimationId { get; set; }

        [NotNull]
        public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] SerializedAnimationBundle old) =>
            new AnimationBundle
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

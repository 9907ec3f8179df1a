/*
 * Converts a V14 take into V15 form, field by field. A take holds its name, its character and
 * calibration references, its in and out points, its current time, its recording switches and the
 * ids of the animations it uses. Take.Upgrade copies the plain values and calls Interval,
 * RecordingSettings and AnimationBundle Upgrade for the nested parts. Ids are copied but never
 * looked up or checked against the project.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V15
{
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out are nullable; a null value from V14 stays null after Upgrade.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] global::Brilemex.Serialization.V14.Take old)
        {
            // The object is filled partly in the initializer and partly by the assignments after
            // it. No assignment reads another field of take, so this split does not change the
            // result.
            Take take = new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = global::Brilemex.Serialization.V15.RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = global::Brilemex.Serialization.V15.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId
            };

            // The nullable cast keeps null as null. A non-null value is converted by its numeric
            // value, so the meaning of each value depends on the two enum types keeping matching
            // numbers.
            take.TakeVideoAnimationType = (TakeVideoAnimationType?) old.TakeVideoAnimationType;
            take.CurrentLensPreset = old.CurrentLensPreset;
            // Each V14 interval becomes a new Interval in the same order, and an empty list stays
            // empty.
            take.HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList();
            take.IsPose = old.IsPose;

            return take;
        }
    }

    public sealed class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }
        /// <summary>
        /// Start and End are copied without checking that Start is at most End.
        /// </summary>
        [NotNull]
        public static Interval Upgrade([NotNull] global::Brilemex.Serialization.V14.Interval old)
        {
            return new Interval
            {
                Start = old.Start,
                End = old.End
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
        public static RecordingSettings Upgrade([NotNull] global::Brilemex.Serialization.V14.RecordingSettings old)
        {
            // HumanBones keeps the V14 array instance, and its length is not checked here.
            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
        }
    }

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
        public int? TransformAnimationId { get; set; }

        [CanBeNull]
        public int? TriangulatedPoseAnimationId { get; set; }

        [NotNull]
        public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] global::Brilemex.Serialization.V14.AnimationBundle old)
        {
            // Null ids stay null. VideoAnimationIds keeps the V14 list instance rather than a
            // copy, so adding or removing ids through either object changes both.
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }
}

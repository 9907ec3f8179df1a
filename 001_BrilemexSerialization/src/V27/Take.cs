/*
 * Defines a recorded take and the records nested in it, each with an Upgrade from V26.
 * Take.Upgrade calls the Upgrade methods of RecordingSettings, AnimationBundle and Interval, and
 * passes ids and scalars through unchanged. Every nested record must be non-null in the old take.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V27
{
    /// <summary>
    /// A recorded take. BrilemexId and CalibrationTakeReferenceId are nullable ids. No link is
    /// checked here, so ids pointing at missing items survive the upgrade.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }

        [NotNull] public string Name { get; set; }

        public int? BrilemexId { get; set; }

        [NotNull] public RecordingSettings RecordingSettings { get; set; }

        [NotNull] public AnimationBundle AnimationBundle { get; set; }

        /// <summary>
        /// In and Out are nullable, and null means no bound is set; nothing here checks that In is
        /// less than Out or that CurrentTime lies between them.
        /// </summary>
        public float? In { get; set; }

        public float? Out { get; set; }

        public float CurrentTime { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }

        [NotNull] public string CurrentLensPreset { get; set; }

        /// <summary>
        /// Intervals are upgraded in their stored order; an empty list stays empty.
        /// </summary>
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }

        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V26.Take old)
        {
            // The initializer order differs from the declaration order, but each setter is
            // independent, so the result does not depend on it.
            return new Take {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose,
            };
        }
    }

    /// <summary>
    /// A From and To pair copied unchanged; nothing requires From to be less than or equal to To.
    /// </summary>
    public sealed class Interval
    {
        public float From { get; set; }

        public float To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V26.Interval old)
        {
            return new Interval
            {
                From = old.From,
                To = old.To
            };
        }
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }

        public bool LipSync { get; set; }

        public bool Audio { get; set; }

        /// <summary>
        /// Assigned as the V26 getter returns it, with no check of its length.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V26.RecordingSettings old)
        {
            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
        }
    }

    /// <summary>
    /// Links a take to its animation data by id; a null id means that kind of animation is absent,
    /// and the ids are not checked against the project lists.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }

        [CanBeNull] public int? FacialAnimationId { get; set; }

        [CanBeNull] public int? LipSyncAnimationId { get; set; }

        [CanBeNull] public int? AudioClipAnimationId { get; set; }

        [CanBeNull] public int? WorldPoseAnimationId { get; set; }

        /// <summary>
        /// Can hold several video ids; the list is assigned without conversion.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V26.AnimationBundle old)
        {
            return new AnimationBundle {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                WorldPoseAnimationId = old.WorldPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }
}

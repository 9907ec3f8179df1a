/*
 * Upgrades a V17 take, with its recording settings, animation references and mocap intervals, to
 * V18. Take.Upgrade builds new RecordingSettings and AnimationBundle objects through their own
 * Upgrade methods and maps each interval through Interval.Upgrade. Scalar fields, the name and the
 * lens preset are copied unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18
{
    /// <summary>
    /// One recording take. BrilemexId, In, Out and CalibrationTakeReferenceId are nullable, and
    /// null is copied through as null.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        /// <summary>
        /// The null initializer is only the default for a new Take. Upgrade always overwrites it
        /// with the V17 value.
        /// </summary>
        public int? CalibrationTakeReferenceId { get; set; } = null;

        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V17.Take old)
        {
            Take c = new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = V18.RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = V18.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId
            };
            // The cast maps by underlying numeric value, not by name: a V17 value stored as 2
            // becomes whichever V18 member equals 2, and null stays null.
            c.TakeVideoAnimationType = (V18.TakeVideoAnimationType?)old.TakeVideoAnimationType;
            c.CurrentLensPreset = old.CurrentLensPreset;
            // Select keeps count and order, so three V17 intervals give three V18 intervals in the
            // same order. A null V17 list throws ArgumentNullException.
            c.HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList();
            c.IsPose = old.IsPose;
            return c;
        }
    }

    public sealed class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }

        /// <summary>
        /// Start and End are copied as given, and no order between them is enforced here.
        /// </summary>
        [NotNull]
        public static Interval Upgrade([NotNull] V17.Interval old)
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
        /// <summary>
        /// Upgrade assigns this array directly, so its length and entries are exactly the V17 ones.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V17.RecordingSettings old)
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

    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        /// <summary>
        /// The five nullable ids keep null as null. VideoAnimationIds is assigned directly with no
        /// copy, so the list's contents and order match the V17 bundle.
        /// </summary>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V17.AnimationBundle old)
        {
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }
}

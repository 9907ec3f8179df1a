/*
 * Upgrades V12 takes to V13 along with the small records a take holds: its recording settings, its
 * bundle of animation ids and its list of intervals. Take.Upgrade copies scalar and nullable
 * fields directly and passes the three nested records to their own Upgrade methods. It sets IsPose
 * to false without reading anything from the old take.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using V12 = Brilemex.Serialization.V12;

namespace Brilemex.Serialization.V13
{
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
        /// <summary>
        /// Upgrade converts this by way of int, so the V13 member is chosen by numeric value, not
        /// by name. An old value whose underlying number is 2 becomes whichever V13 member has the
        /// value 2, and a null old value stays null.
        /// </summary>
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V12::Take old)
        {
            return new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                TakeVideoAnimationType = old.TakeVideoAnimationType != null ? (TakeVideoAnimationType?)(int)old.TakeVideoAnimationType : null,
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = false
            };
        }
    }

    public sealed class Interval
    {
        /// <summary>
        /// Upgrade copies both floats without checking that Start is at most End.
        /// </summary>
        public float Start { get; set; }
        public float End { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V12::Interval old) => new Interval { Start = old.Start, End = old.End };
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        /// <summary>
        /// Upgrade assigns this from the old object as it is, so the new settings hold the same
        /// bool array the old settings returned.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V12::RecordingSettings old) => new RecordingSettings { Facial = old.Facial, LipSync = old.LipSync, Audio = old.Audio, HumanBones = old.HumanBones };
    }

    public sealed class AnimationBundle
    {
        /// <summary>
        /// Upgrade copies these nullable ids unchanged, so null stays null and a set id keeps its
        /// value. VideoAnimationIds is the same list the old bundle returned.
        /// </summary>
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? TransformAnimationId { get; set; }
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V12::AnimationBundle old) => new AnimationBundle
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

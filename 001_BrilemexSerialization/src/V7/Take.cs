/*
 * Defines the V7 take and its parts (recording settings, an animation bundle of ids and mocap
 * intervals) and upgrades each of them from V6. Take.Upgrade is where the logic lives: it replaces
 * the V6 calibration flag with a TakeVideoAnimationType and then delegates to the
 * RecordingSettings, AnimationBundle and Interval upgrades. The other conversions copy their
 * fields one to one.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V7
{
    
    public sealed class Take
    {

        public int      Id                      { get; set; }
        [NotNull] public string Name                    { get; set; }
        public int?     AnimatableId            { get; set; }

        [NotNull] public RecordingSettings RecordingSettings { get; set; }

        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public float?      In              { get; set; }
        public float?      Out             { get; set; }
        public float CurrentTime { get; set; }
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V6.Take old)
        {
            // Null means the take is not a calibration take and has no video animation ids. For
            // example, IsCalibrationTake true with two video ids gives CalibrationReference,
            // because the flag is checked first; false with two ids gives
            // NeedsCalibrationReference; false with no ids stays null.
            TakeVideoAnimationType? videoAnimationType = null;
            if (old.IsCalibrationTake) videoAnimationType = V7.TakeVideoAnimationType.CalibrationReference;
            else if (old.AnimationBundle.VideoAnimationIds.Count > 0) videoAnimationType = V7.TakeVideoAnimationType.NeedsCalibrationReference;

            // CalibrationTakeReferenceId is copied unchanged and is not checked against the
            // derived type, so a take can carry a reference id whatever type was chosen.
            return new Take()
            {
                Id = old.Id,
                AnimatableId = old.AnimatableId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                TakeVideoAnimationType = videoAnimationType,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
            };
        }
    }


    /// <summary>
    /// Start and End are copied without checking that Start is not greater than End.
    /// </summary>
    public sealed class Interval
    {
        public float Start { get; set; }
        public float End   { get; set; }

        [NotNull] public static Interval Upgrade([NotNull] V6.Interval old) => new Interval()
        {
            Start = old.Start,
            End = old.End,
        };
    }

    /// <summary>
    /// Seven independent flags; Upgrade copies each one and applies no rules that combine them.
    /// </summary>
    public sealed class RecordingSettings
    {
        public bool Facial    { get; set; }
        public bool LipSync   { get; set; }
        public bool Audio     { get; set; }
        public bool UpperBody { get; set; }
        public bool Fingers   { get; set; }
        public bool LowerBody { get; set; }
        public bool Video     { get; set; }

        [NotNull]  public static RecordingSettings Upgrade([NotNull] V6.RecordingSettings old) => new RecordingSettings()
        {
            Facial = old.Facial,
            LipSync = old.LipSync,
            Audio = old.Audio,
            UpperBody = old.UpperBody,
            Fingers = old.Fingers,
            LowerBody = old.LowerBody,
            Video = old.Video,
        };
    }

    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? TransformAnimationId { get; set; }
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        /// <summary>
        /// The nullable ids are copied as they are, so a missing animation stays null.
        /// VideoAnimationIds keeps the V6 list instance, so adding ids through either record
        /// changes both.
        /// </summary>
        [NotNull] public static AnimationBundle Upgrade([NotNull] V6.AnimationBundle old) => new AnimationBundle()
        {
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

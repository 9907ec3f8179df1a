/*
 * Describes one recorded take and upgrades a V5 take into it. Upgrade copies the take's scalar
 * fields and runs the nested upgrades for the recording settings and the animation bundle. It
 * fills the fields that V5 lacks with non-null empty values: an empty lens preset string and an
 * empty list of intervals.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V6
{
    public sealed class Take
    {
        public int Id { get; set; }
        
        [NotNull]
        public string Name { get; set; }
        
        /// <summary>
        /// If this take no longer has an animatable, this value is 'null'.
        /// </summary>
        public int? AnimatableId { get; set; }
        
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }
        
        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }
        
        /// <summary>
        /// Both are nullable and are copied from V5 as they are, so an upgraded take keeps a
        /// missing In or Out point as null.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        public bool IsCalibrationTake { get; set; }
        
        [NotNull]
        public string CurrentLensPreset { get; set; }
        
        /// <summary>
        /// Upgraded takes start with no intervals, so code that reads this list can iterate it
        /// without a null check.
        /// </summary>
        [NotNull]
        public List<Interval> HumanMotionFromMocap { get; set; }
        
        [NotNull]
        public static Take Upgrade([NotNull] V5.Take old)
        {
            return new Take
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
                IsCalibrationTake = old.IsCalibrationTake,
                CurrentLensPreset = "",
                HumanMotionFromMocap = new List<Interval>(),
            };
        }
    }

    /// <summary>
    /// A Start and End pair held as floats; nothing here orders or clamps them.
    /// </summary>
    public class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }
    }
}

/*
 * Describes one take: its name, optional in and out points, current time, recording settings,
 * animation bundle, video animation type, lens preset and a list of Interval values named
 * HumanMotionFromMocap. Upgrade builds it from a V7 take and hands the nested settings, bundle and
 * intervals to their own Upgrade methods.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class Take
    {
        public int Id { get; set; }

        /// <summary>
        /// Nullable, like In, Out and CalibrationTakeReferenceId; a null in V7 stays null here.
        /// </summary>
        public int? AnimatableId { get; set; }

        [NotNull]
        public string Name { get; set; }

        public float? In { get; set; }

        public float? Out { get; set; }

        public float CurrentTime { get; set; }

        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }
        
        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }
        
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }

        [NotNull]
        public string CurrentLensPreset { get; set; }
        
        [NotNull]
        public List<Interval> HumanMotionFromMocap { get; set; }

        /// <summary>
        /// The explicit cast carries the underlying numeric value into the V8 enum, so a V7 value
        /// of 2 becomes the V8 member whose value is 2, and null stays null.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] global::Brilemex.Serialization.V7.Take old) => new Take
        {
            Id = old.Id,
            AnimatableId = old.AnimatableId,
            Name = old.Name,
            In = old.In,
            Out = old.Out,
            CurrentTime = old.CurrentTime,
            RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
            AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
            TakeVideoAnimationType = (TakeVideoAnimationType?)old.TakeVideoAnimationType,
            CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
            CurrentLensPreset = old.CurrentLensPreset,
            HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList()
        };
    }
}

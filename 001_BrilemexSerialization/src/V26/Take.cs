/*
 * Builds a version 26 take from a version 25 take by copying its scalar fields and handing the
 * recording settings, animation bundle and mocap intervals to their own Upgrade methods.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V26
{
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        /// <summary>
        /// This is nullable, so a take may point at no brilemex. The id is copied without checking
        /// that it matches an Id in the project's Brilemexs.
        /// </summary>
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out are nullable and copied as they are, so a null in point or out point survives
        /// the upgrade.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        /// <summary>
        /// Each interval is upgraded in order through Select, so the list keeps its length, and a
        /// null version 25 list throws.
        /// </summary>
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V25.Take old) =>
            new Take
            {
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
                IsPose = old.IsPose
            };
    }
}

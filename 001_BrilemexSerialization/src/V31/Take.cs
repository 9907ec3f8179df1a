using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    /// <summary>
    /// A recorded take. It refers to a brilemex, to animations through AnimationBundle ids, and
    /// optionally to a calibration take by id.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        /// <summary>
        /// Null means the take is tied to no brilemex.
        /// </summary>
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out are nullable frame bounds; null leaves that side open.
        /// </summary>
        public int? In { get; set; }
        public int? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }
        
        /// <summary>
        /// Ids are copied unchanged so that BrilemexId, CalibrationTakeReferenceId and the bundle
        /// ids still resolve after the upgrade.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V30.Take old)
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
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose
            };
        }
    }
}

/*
 * The version 12 form of a take: its id, name, optional Brilemex id, in and out points, current
 * time, settings and animation bundle. Upgrade copies the plain fields, converts the settings,
 * bundle and mocap intervals through their own Upgrade methods, and maps the video animation type
 * across enums.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V12
{
    public sealed class Take {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }

        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }

        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }

        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }

        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }


        [NotNull]
        public static Take Upgrade([NotNull] V11.Take old)
        {
            // An explicit cast from a nullable enum throws on null, so HasValue is checked first
            // and null stays null. A set value is carried over by its underlying number, which
            // only works while both enums number their members the same way.
            var take = new Take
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
                TakeVideoAnimationType =
                    old.TakeVideoAnimationType.HasValue
                        ? (TakeVideoAnimationType)old.TakeVideoAnimationType
                        : null,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList()
            };
            return take;
        }
    }
}

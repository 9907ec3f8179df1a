/*
 * Holds one take: id, name, optional animatable id, recording settings, the bundle of animation
 * ids, In and Out points, current time, calibration fields and a lens preset name. Upgrade copies
 * the scalar values and rebuilds the settings and the bundle through their own Upgrade methods.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class Take
    {
        public int Id { get; set; }
        
        [NotNull]
        public string Name { get; set; }

        public int? AnimatableId { get; set; }
        
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }
        
        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }
      
        public float? In { get; set; }
        public float? Out { get; set; }

        public float CurrentTime { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }
        
        public bool IsCalibrationTake { get; set; }
        
        [NotNull] 
        public string CurrentLensPreset { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V4.Take old)
        {
            // CurrentLensPreset is not read from the old take; every upgraded take gets a fixed
            // empty string, which keeps the NotNull property non-null.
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
                CurrentLensPreset = ""
            };
        }
    }
}

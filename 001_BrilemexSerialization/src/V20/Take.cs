/*
 * V20 take record: id, name, optional Brilemex link, recording settings, animation bundle,
 * optional in/out points, playhead time, calibration reference, lens preset, mocap motion
 * intervals and a pose flag. Upgrade copies scalars directly. It rebuilds the settings, bundle and
 * intervals through their V20 Upgrade methods.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20
{
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out stay null when unset in V19. Nothing checks In against Out.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        /// <summary>
        /// Upgrade maps each V19 interval into a new Interval in a new list. An empty list stays
        /// empty, and a null one throws ArgumentNullException.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }
        
        /// <summary>
        /// A null RecordingSettings or AnimationBundle on old throws inside the nested Upgrade
        /// call.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V19.Take old) =>
            new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = V20.RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = V20.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose
            };
    }
}

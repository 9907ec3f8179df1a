using JetBrains.Annotations;

namespace Brilemex.Serialization.V43 {
    /// <summary>
    /// Nullable ids and In/Out copy straight across, so a take with no brilemex, calibration
    /// reference or range stays null rather than becoming 0.
    /// </summary>
    public sealed class Take {
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        public float CurrentTime { get; set; }
        public int Id { get; set; }
        public int? In { get; set; }
        public bool IsPose { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public string Name { get; set; }
        public int? Out { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] Serialization.V42.Take old) {
            return new Take {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                AnimationBundle = V43.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                IsPose = old.IsPose,
            };
        }
    }
}

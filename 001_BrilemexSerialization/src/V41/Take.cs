/*
 * One take: its id, name, optional in and out points, current time, optional Brilemex id,
 * calibration reference, pose flag and animation bundle. Upgrade copies the scalars, keeps null
 * nullable ints as null, and upgrades the bundle.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class Take
    {
        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }

        public float CurrentTime { get; set; }

        public int Id { get; set; }

        public int? In { get; set; }

        public bool IsPose { get; set; }

        public int? BrilemexId { get; set; }

        [NotNull]
        public string Name { get; set; }

        public int? Out { get; set; }

        /// <summary>
        /// AnimationBundle is not null-checked here. AnimationBundle.Upgrade reads its interval
        /// lists directly, so every old take must carry a bundle.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V40.Take old) =>
            new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                IsPose = old.IsPose,
            };
    }
}

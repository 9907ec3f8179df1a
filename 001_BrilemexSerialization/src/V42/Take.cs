/*
 * Holds one V42 take and copies it from V41. The animation bundle goes through its own Upgrade,
 * and the ids, name, in/out points, current time and pose flag are copied directly.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V42
{
    public sealed class Take
    {
        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }

        public float CurrentTime { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// In, Out, BrilemexId and CalibrationTakeReferenceId are nullable and copied as they are,
        /// so a value missing in V41 stays missing in V42.
        /// </summary>
        public int? In { get; set; }

        public bool IsPose { get; set; }

        public int? BrilemexId { get; set; }

        [NotNull]
        public string Name { get; set; }

        public int? Out { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V41.Take old)
        {
            return new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                AnimationBundle = V42.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                IsPose = old.IsPose
            };
        }
    }
}

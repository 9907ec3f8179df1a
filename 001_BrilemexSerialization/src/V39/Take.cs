/*
 * Holds one V39 take and builds it from the V38 take. Ids, name, range and flags are copied, and
 * the animation bundle goes through the V39 AnimationBundle upgrader.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V39
{
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        /// <summary>
        /// Brilemex.Upgrade keeps every Id as well, so a non-null value still names the same
        /// brilemex after the upgrade.
        /// </summary>
        public int? BrilemexId { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out stay null when they are unset in the old take, and no order between them is
        /// checked here.
        /// </summary>
        public int? In { get; set; }
        public int? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        public bool IsPose { get; set; }

        /// <summary>
        /// Id and CalibrationTakeReferenceId are copied unchanged, so references between takes stay
        /// valid. A null BrilemexId stays null.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] global::Brilemex.Serialization.V38.Take old) =>
            new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                AnimationBundle = Serialization.V39.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                IsPose = old.IsPose,
            };
    }
}

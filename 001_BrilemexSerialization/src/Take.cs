/*
 * One take in a project: ids, name, in and out marks, current time, pose and visibility flags, and
 * its animation data. Upgrade copies each field as it is and converts the AnimationBundle, where
 * missing parts are handled.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class Take {
		[NotNull] public AnimationBundle AnimationBundle { get; set; }
		[CanBeNull] public int? CalibrationTakeReferenceId { get; set; }
		public float CurrentTime { get; set; }
		public int Id { get; set; }
		[CanBeNull] public int? In { get; set; }
		public bool IsPose { get; set; }
		[CanBeNull] public int? BrilemexId { get; set; }
		[NotNull] public string Name { get; set; }
		[CanBeNull] public int? Out { get; set; }
		public bool Visible { get; set; }


		[NotNull]
		public static Take Upgrade([NotNull] V46.Take old) {
			// The nullable ids and in and out marks are copied as they are, with no check that
			// they refer to existing brilemexes or takes.
			return new Take {
				Id                         = old.Id,
				BrilemexId               = old.BrilemexId,
				Name                       = old.Name,
				In                         = old.In,
				Out                        = old.Out,
				CurrentTime                = old.CurrentTime,
				AnimationBundle            = AnimationBundle.Upgrade(old.AnimationBundle),
				CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
				IsPose                     = old.IsPose,
				Visible                    = old.Visible
			};
		}
	}
}

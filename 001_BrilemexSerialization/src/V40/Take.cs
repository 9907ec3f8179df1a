using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class Take {
		[NotNull] public AnimationBundle AnimationBundle { get; set; }

		public int?   CalibrationTakeReferenceId { get; set; }
		public float  CurrentTime                { get; set; }
		public int    Id                         { get; set; }
		public int?   In                         { get; set; }
		public bool   IsPose                     { get; set; }
		public int?   BrilemexId               { get; set; }
		[NotNull] public string Name               { get; set; }
		public int?   Out                        { get; set; }

		/// <summary>
		/// Each field is copied from V39, and the animation bundle is upgraded recursively.
		/// Nullable In, Out, BrilemexId and calibration reference stay null when unset.
		/// </summary>
		[NotNull]
		public static Take Upgrade([NotNull] V39.Take old) =>
			new Take {
				Id = old.Id, BrilemexId = old.BrilemexId, Name = old.Name, In = old.In, Out = old.Out,
				CurrentTime = old.CurrentTime, AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
				CalibrationTakeReferenceId = old.CalibrationTakeReferenceId, IsPose = old.IsPose
			};
	}
}

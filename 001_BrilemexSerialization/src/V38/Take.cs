using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	/// <summary>
	///     A Take is an independent animation for a Brilemex. It has a set length and can be saved independently to other
	///     Brilemexs.
	/// </summary>
	[Serializable]
	public sealed class Take
	{
		/// <summary>
		///     Internal ID that we use for Take lookups.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Must be non-null, because it is copied straight from the old take.
		/// </summary>
		[NotNull]
		public string Name { get; set; }

		/// <summary>
		///     The Brilemex this Take is to be applied to (it is also allowed to have no Brilemex ID - i.e. a negative value
		///     for application to other Takes when changed).
		/// </summary>
		public int? BrilemexId { get; set; }

		[NotNull]
		public AnimationBundle AnimationBundle { get; set; }

		/// <summary>
		///     Use these props to keep track of where in the timeline the Take was or is.
		///     The unique part about this is that it can record parts of a track.
		///     InRange and OutRange are nullable because it is not obvious what to do when a Take is recorded.
		///     CurrentTime will track where we are to update. This number should start from 0.
		/// </summary>
		public int? In { get; set; }

		/// <summary>
		/// Out may be null on its own, just like In. Nothing here checks that In is at most Out.
		/// </summary>
		public int? Out { get; set; }
		public float CurrentTime { get; set; }
		/// <summary>
		/// Id of another take used as the calibration reference, or null when there is none.
		/// </summary>
		public int? CalibrationTakeReferenceId { get; set; }

		/// <summary>
		///     This Take does not represent a puppet's actual performance. It is merely a reference for the performer to base
		///     movements/starting positions from.
		/// </summary>
		public bool IsPose { get; set; }

		[NotNull]
		public static Take Upgrade([NotNull] V37.Take old) =>
			new Take
			{
				Id = old.Id , BrilemexId = old.BrilemexId , Name = old.Name ,
				In = old.In , Out = old.Out , CurrentTime = old.CurrentTime ,
				AnimationBundle = AnimationBundle.Upgrade( old.AnimationBundle ) ,
				CalibrationTakeReferenceId = old.CalibrationTakeReferenceId ,
				IsPose = old.IsPose ,
			};
	}

	#endregion
}

/*
 * A span with From and To ints, used for AnimationBundle's validity lists and copied as is on
 * upgrade.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class Interval
	{
		public int From { get; set; }
		public int To { get; set; }

		[NotNull]
		public static Interval Upgrade([NotNull] V37.Interval old) =>
			new Interval
			{
				From = old.From , To = old.To ,
			};
	}

	#endregion
}

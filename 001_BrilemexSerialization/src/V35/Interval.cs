/*
 * Integer From/To range for V35; Upgrade copies both ends from a V34 Interval unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	public sealed class Interval
	{
		public int From { get; set; }
		public int To { get; set; }

		[NotNull]
		public static Interval Upgrade([NotNull] V34.Interval old)
		{
			return new Interval
			{
				From = old.From,
				To = old.To,
			};
		}
	}
}

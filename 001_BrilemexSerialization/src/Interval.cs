/*
 * A From and To pair of integers; Upgrade copies both values without checking that From is not
 * above To.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class Interval {
		public int From { get; set; }
		public int To   { get; set; }

		[NotNull]
		public static Interval Upgrade([NotNull] V46.Interval old) {
			return new Interval {
				From = old.From,
				To   = old.To
			};
		}
	}
}

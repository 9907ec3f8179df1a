/*
 * Holds an integer From and To pair; Upgrade copies both values without checking their order.
 */
using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class Interval {
		public int From { get; set; }
		public int To   { get; set; }

		[NotNull]
		public static Interval Upgrade([NotNull] V39.Interval old) =>
			new Interval {From = old.From, To = old.To};
	}
}

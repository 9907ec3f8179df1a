/*
 * Keeps left and right foot contact lists. Upgrade converts each entry in order, or gives two new
 * empty lists when the V46 object is null, so both lists are set on return.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class FootContactAnimation {
		[NotNull] public List<FootContact> Left { get; set; }
		[NotNull] public List<FootContact> Right { get; set; }

		[NotNull]
		public static FootContactAnimation Upgrade (
			[CanBeNull] V46.FootContactAnimation old
		) {
			return new FootContactAnimation {
				Left  = old != null ? old.Left.Select(FootContact.Upgrade).ToList() : new List<FootContact>(),
				Right = old != null ? old.Right.Select(FootContact.Upgrade).ToList() : new List<FootContact>()
			};
		}
	}
}

/*
 * Converts V34 reach data to V35: ReachAnimation casts its target and upgrades every interval,
 * while IntervalWithTransition copies its four float bounds field by field.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex.Serialization.V35
{
	public sealed class ReachAnimation
	{
		public ReachTarget Target { get; set; }

		[NotNull] public List<IntervalWithTransition> Intervals { get; set; }

		[NotNull]
		public static ReachAnimation Upgrade([NotNull] V34.ReachAnimation old)
		{
			// Intervals are upgraded element by element into a new list in the same order, so an
			// empty V34 list gives an empty one.
			return new ReachAnimation
			{
				Target = (ReachTarget)old.Target,
				Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList(),
			};
		}
	}

	public struct IntervalWithTransition
	{
		public float From { get; set; }
		public float To { get; set; }
		public float TransitionFrom { get; set; }
		public float TransitionTo { get; set; }

		public static IntervalWithTransition Upgrade(V34.IntervalWithTransition old)
		{
			return new IntervalWithTransition
			{
				From = old.From,
				To = old.To,
				TransitionFrom = old.TransitionFrom,
				TransitionTo = old.TransitionTo,
			};
		}
	}
}

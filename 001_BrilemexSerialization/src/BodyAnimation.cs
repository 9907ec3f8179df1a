/*
 * Holds a humanoid body animation as pose curves for body, hands and feet plus one curve array for
 * muscles. Upgrade converts a V46.HumanAnimation, or returns fully empty data when given null,
 * which VideoAnimation relies on for its Preview.
 */
using JetBrains.Annotations;
using UnityEngine;
using Brilemex.Serialization.V46;
using System.Linq;

namespace Brilemex.Serialization {
	public sealed class BodyAnimation {
		[NotNull] public PoseAnimation Body     { get; set; }
		[NotNull] public PoseAnimation LeftFoot { get; set; }
		[NotNull] public PoseAnimation LeftHand { get; set; }
		[NotNull] public AnimationCurve[] Muscles  { get; set; }
		[NotNull] public PoseAnimation RightFoot{ get; set; }
		[NotNull] public PoseAnimation RightHand{ get; set; }

		[NotNull]
		public static BodyAnimation Upgrade([CanBeNull] V46.HumanAnimation old) {
			if (old == null) return Empty();

			// Muscles takes the V46 array itself, so its length is whatever the V46 data had and
			// is not checked against HumanTrait.MuscleCount.
			return new BodyAnimation {
				Muscles  = old.Muscles,
				Body     = PoseAnimation.Upgrade(old.Body),
				LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
				RightFoot= PoseAnimation.Upgrade(old.RightFoot),
				LeftHand = PoseAnimation.Upgrade(old.LeftHand),
				RightHand= PoseAnimation.Upgrade(old.RightHand)
			};
		}


		/// <summary>
		/// Gives one new empty AnimationCurve per Unity humanoid muscle and empty poses, so every
		/// muscle index can be read without null checks.
		/// </summary>
		private static BodyAnimation Empty() {
			return new BodyAnimation {
				Body      = PoseAnimation.Empty(),
				LeftFoot  = PoseAnimation.Empty(),
				LeftHand  = PoseAnimation.Empty(),
				Muscles   = Enumerable.Range(0, HumanTrait.MuscleCount).Select(_ => new AnimationCurve()).ToArray(),
				RightFoot = PoseAnimation.Empty(),
				RightHand = PoseAnimation.Empty()
			};
		}
	}
}

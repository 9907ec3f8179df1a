/*
 * Describes a humanoid animation as muscle curves plus body, foot and hand poses; Upgrade converts
 * each of the five poses through PoseAnimation.Upgrade.
 */
using System;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class HumanAnimation {
		[NotNull] public PoseAnimation  Body     { get; set; }
		[NotNull] public PoseAnimation  LeftFoot { get; set; }
		[NotNull] public PoseAnimation  LeftHand { get; set; }
		[NotNull] public AnimationCurve[] Muscles { get; set; }
		[NotNull] public PoseAnimation  RightFoot { get; set; }
		[NotNull] public PoseAnimation  RightHand { get; set; }

		[NotNull]
		public static HumanAnimation Upgrade([NotNull] V39.HumanAnimation old) =>
			new HumanAnimation {
				Muscles = old.Muscles,
				Body = PoseAnimation.Upgrade(old.Body),
				LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
				RightFoot = PoseAnimation.Upgrade(old.RightFoot),
				LeftHand = PoseAnimation.Upgrade(old.LeftHand),
				RightHand = PoseAnimation.Upgrade(old.RightHand)
			};
	}
}

/*
 * Holds one body take in the V33 format: an array of muscle curves plus body, feet and hand poses.
 * Upgrade sends each of the five poses through PoseAnimation.Upgrade, which rebuilds their
 * position and rotation parts in turn. It reuses the V32 Muscles array itself rather than creating
 * a new one.
 */
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class HumanAnimation
	{
		public int Id { get; set; } = default;
		/// <summary>
		/// The array length comes straight from the V32 data; Upgrade neither checks nor resizes
		/// it.
		/// </summary>
		[JetBrains.Annotations.NotNull] public AnimationCurve[] Muscles { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PoseAnimation Body { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PoseAnimation LeftFoot { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PoseAnimation RightFoot { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PoseAnimation LeftHand { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PoseAnimation RightHand { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static HumanAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.HumanAnimation old)
			=> new HumanAnimation
			{
				Id = old.Id,
				Muscles = old.Muscles,
				Body = PoseAnimation.Upgrade(old.Body),
				LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
				RightFoot = PoseAnimation.Upgrade(old.RightFoot),
				LeftHand = PoseAnimation.Upgrade(old.LeftHand),
				RightHand = PoseAnimation.Upgrade(old.RightHand),
			};
	}
}

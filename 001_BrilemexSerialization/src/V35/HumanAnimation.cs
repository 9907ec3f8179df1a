using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Human Animation.
	/// </summary>
	public sealed class HumanAnimation
	{
		/// <summary>
		/// ID of the Human animation.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Muscles that humanoid has.
		/// </summary>
		[NotNull] public AnimationCurve[] Muscles { get; set; }

		/// <summary>
		/// Body values.
		/// </summary>
		[NotNull] public PoseAnimation Body { get; set; }

		/// <summary>
		/// Left foot position and rotation values.
		/// </summary>
		[NotNull] public PoseAnimation LeftFoot { get; set; }

		/// <summary>
		/// Right foot position and rotation values.
		/// </summary>
		[NotNull] public PoseAnimation RightFoot { get; set; }

		/// <summary>
		/// Left hand position and rotation values.
		/// </summary>
		[NotNull] public PoseAnimation LeftHand { get; set; }

		/// <summary>
		/// Right hand position and rotation values.
		/// </summary>
		[NotNull] public PoseAnimation RightHand { get; set; }

		/// <summary>
		/// Builds a V35 human animation from V34. The Muscles array is shared by reference. Each of
		/// the five PoseAnimation parts is upgraded separately into new objects.
		/// </summary>
		[NotNull]
		public static HumanAnimation Upgrade([NotNull] V34.HumanAnimation old)
        {
			// Body, both feet and both hands each go through PoseAnimation.Upgrade. Because they
			// are NotNull, a null part in the old data would not survive this upgrade.
			return new HumanAnimation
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
}

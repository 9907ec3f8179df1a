using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Facial Animation.
	/// </summary>
	public sealed class FacialAnimation
	{
		/// <summary>
		/// ID of the Facial animation.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Blend shapes.
		/// </summary>
		[NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }

		/// <summary>
		/// Head rotation and position information.
		/// </summary>
		[NotNull] public PoseAnimation HeadPose { get; set; }

		/// <summary>
		/// Camera rotation only.
		/// </summary>
		[NotNull] public PoseAnimation CameraPose { get; set; }

		/// <summary>
		/// Eye motion for the left eye.
		/// </summary>
		[NotNull] public RotationAnimation LeftEye { get; set; }

		/// <summary>
		/// Eye motion for the right eye.
		/// </summary>
		[NotNull] public RotationAnimation RightEye { get; set; }

		/// <summary>
		/// Builds a V35 facial animation from V34. The BlendShapes list is shared by reference. The
		/// head and camera poses and both eye rotations are rebuilt through their own upgrades.
		/// </summary>
		[NotNull]
		public static FacialAnimation Upgrade([NotNull] V34.FacialAnimation old)
        {
			// The blend shape tuples keep their names and their order, since the list itself is
			// reused.
			return new FacialAnimation
            {
				Id = old.Id,
				BlendShapes = old.BlendShapes,
				HeadPose = PoseAnimation.Upgrade(old.HeadPose),
				CameraPose = PoseAnimation.Upgrade(old.CameraPose),
				LeftEye = RotationAnimation.Upgrade(old.LeftEye),
				RightEye = RotationAnimation.Upgrade(old.RightEye),
			};
        }
	}
}

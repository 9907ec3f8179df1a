/*
 * Holds one recorded face take in the V33 format: blend-shape curves keyed by name, head and
 * camera poses, and one rotation track per eye. Upgrade rebuilds the pose and eye members through
 * PoseAnimation.Upgrade and RotationAnimation.Upgrade, while the BlendShapes list is carried over
 * as the same instance.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class FacialAnimation
	{
		public int Id { get; set; } = default;
		/// <summary>
		/// Each entry pairs a blend-shape name with its curve; nothing here checks for duplicate
		/// names.
		/// </summary>
		[JetBrains.Annotations.NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PoseAnimation HeadPose { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PoseAnimation CameraPose { get; set; } = default;
		[JetBrains.Annotations.NotNull] public RotationAnimation LeftEye { get; set; } = default;
		[JetBrains.Annotations.NotNull] public RotationAnimation RightEye { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static FacialAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.FacialAnimation old)
			=> new FacialAnimation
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

/*
 * Groups face blend-shape curves with head pose, camera pose and one rotation animation per eye;
 * Upgrade rebuilds each pose and eye rotation through the V40 Upgrade methods and builds a new
 * blend-shape dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class FaceAnimation {
		[NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }
		[NotNull] public PoseAnimation   CameraPose   { get; set; }
		[NotNull] public PoseAnimation   HeadPose     { get; set; }
		[NotNull] public RotationAnimation LeftEye     { get; set; }
		[NotNull] public RotationAnimation RightEye    { get; set; }

		[NotNull]
		public static FaceAnimation
			Upgrade([NotNull] V39.FaceAnimation old) =>
			new FaceAnimation {
				BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key, k => k.Value),
				HeadPose = PoseAnimation.Upgrade(old.HeadPose), CameraPose = PoseAnimation.Upgrade(old.CameraPose),
				LeftEye = RotationAnimation.Upgrade(old.LeftEye), RightEye = RotationAnimation.Upgrade(old.RightEye)
			};
	}
}

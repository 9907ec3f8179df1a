/*
 * Holds face animation as one curve per FaceBlendShape plus head and camera poses and eye
 * rotations. Upgrade converts a V46.FaceAnimation, or, when given null, fills every part with new
 * empty curves so all members are set on return.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class FaceAnimation {
		[NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }
		[NotNull] public PoseAnimation CameraPose { get; set; }
		[NotNull] public PoseAnimation HeadPose   { get; set; }
		[NotNull] public RotationAnimation LeftEye  { get; set; }
		[NotNull] public RotationAnimation RightEye { get; set; }


		[NotNull]
		public static FaceAnimation Upgrade([CanBeNull] V46.FaceAnimation old) {
			// Each blend shape key is cast by number into FaceBlendShape, while the curves are the
			// same AnimationCurve objects as in the V46 data.
			return new FaceAnimation {
				BlendShapes = old != null
					? old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key, k => k.Value)
					: CreateEmptyBlendShapes(),
				HeadPose   = old != null ? PoseAnimation.Upgrade(old.HeadPose)      : PoseAnimation.Empty(),
				CameraPose = old != null ? PoseAnimation.Upgrade(old.CameraPose)    : PoseAnimation.Empty(),
				LeftEye    = old != null ? RotationAnimation.Upgrade(old.LeftEye)   : RotationAnimation.Empty(),
				RightEye   = old != null ? RotationAnimation.Upgrade(old.RightEye)  : RotationAnimation.Empty()
			};
		}


		/// <summary>
		/// Creates keys 0 through 51, each with its own empty curve.
		/// </summary>
		private static Dictionary<FaceBlendShape, AnimationCurve> CreateEmptyBlendShapes() {
			var blendShapes = new Dictionary<FaceBlendShape, AnimationCurve>();
			for (int i = 0; i < 52; i++) {
				blendShapes[(FaceBlendShape) i] = new AnimationCurve();
			}
			return blendShapes;
		}
	}
}

/*
 * Bundles blend-shape curves, head and camera pose animations, and a rotation animation per eye.
 * Upgrade converts the nested pose and rotation animations through their own Upgrade methods.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class FaceAnimation
    {
        [NotNull]
        public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

        [NotNull]
        public PoseAnimation CameraPose { get; set; }

        [NotNull]
        public PoseAnimation HeadPose { get; set; }

        [NotNull]
        public RotationAnimation LeftEye { get; set; }

        [NotNull]
        public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// The blend-shape dictionary is rebuilt with each old key cast numerically to
        /// FaceBlendShape. Distinct old keys give distinct numbers, so ToDictionary meets no
        /// duplicate key. The AnimationCurve values are shared, not cloned.
        /// </summary>
        [NotNull]
        public static FaceAnimation Upgrade([NotNull] V40.FaceAnimation old) =>
            new FaceAnimation
            {
                BlendShapes = old.BlendShapes.ToDictionary(
                    k => (FaceBlendShape)k.Key, k => k.Value
                ),
                HeadPose = PoseAnimation.Upgrade(old.HeadPose),
                CameraPose = PoseAnimation.Upgrade(old.CameraPose),
                LeftEye = RotationAnimation.Upgrade(old.LeftEye),
                RightEye = RotationAnimation.Upgrade(old.RightEye),
            };
    }
}

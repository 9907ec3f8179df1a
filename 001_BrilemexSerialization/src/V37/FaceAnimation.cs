/*
 * Holds facial animation: a curve per blend shape, plus head, camera and both eye motions. The
 * upgrade converts each nested pose and rotation through its own Upgrade method. It also turns the
 * name-keyed V36 blend shape list into a dictionary keyed by the FaceBlendShape enum.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class FaceAnimation
    {
        [NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// Names that contain viseme in any letter case are dropped here, because LipSyncAnimation
        /// takes exactly those. Every other name must match a FaceBlendShape member exactly, or
        /// Enum.Parse throws. A repeated name makes ToDictionary throw.
        /// </summary>
        [NotNull]
        public static FaceAnimation Upgrade([NotNull] V36.FaceAnimation old) =>
            new FaceAnimation()
            {
                BlendShapes = old.BlendShapes.Where(b => !b.Item1.Contains("viseme", StringComparison.InvariantCultureIgnoreCase))
                    .ToDictionary(b => (FaceBlendShape)Enum.Parse(typeof(FaceBlendShape), b.Item1), b => b.Item2),
                HeadPose = PoseAnimation.Upgrade(old.HeadPose),
                CameraPose = PoseAnimation.Upgrade(old.CameraPose),
                LeftEye = RotationAnimation.Upgrade(old.LeftEye),
                RightEye = RotationAnimation.Upgrade(old.RightEye),
            };
    }
}

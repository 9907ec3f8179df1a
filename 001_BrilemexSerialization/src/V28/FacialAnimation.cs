/*
 * Holds a face take made of named blend-shape curves plus head, camera and per-eye motion. Upgrade
 * builds it from V27 by rebuilding the pose and eye-rotation wrappers through
 * PoseAnimation.Upgrade and RotationAnimation.Upgrade, while the Id is kept.
 */
#nullable enable
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;
using SerializedFacialAnimation = Brilemex.Serialization.V27.FacialAnimation;

namespace Brilemex.Serialization.V28
{
    public sealed class FacialAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Upgrade assigns the V27 list itself, so the tuples and AnimationCurve objects are shared
        /// with the old record rather than copied.
        /// </summary>
        [NotNull]
        public List<(string Name, AnimationCurve Value)> BlendShapes { get; set; }

        [NotNull]
        public PoseAnimation HeadPose { get; set; }

        [NotNull]
        public PoseAnimation CameraPose { get; set; }

        [NotNull]
        public RotationAnimation LeftEye { get; set; }

        [NotNull]
        public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] SerializedFacialAnimation old) =>
            new FacialAnimation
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

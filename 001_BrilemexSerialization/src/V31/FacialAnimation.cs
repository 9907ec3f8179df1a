/*
 * Holds a facial animation: named blend-shape curves plus head, camera and eye tracks, and
 * upgrades it from V30. Pose tracks go through PoseAnimation.Upgrade and eye tracks through
 * RotationAnimation.Upgrade, while the blend-shape list is assigned directly. The Id is kept, so
 * AnimationBundle.FacialAnimationId still resolves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Each entry pairs a blend-shape name with its curve.
        /// </summary>
        [NotNull] public List<ValueTuple<string, AnimationCurve>> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }
        
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V30.FacialAnimation old)
        {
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

/*
 * Stores a facial animation: its id and duration, named blend-shape curves, head and camera poses,
 * and left and right eye rotations. Upgrade rebuilds the two poses and two eye rotations through
 * their own Upgrade methods while carrying id, duration and the blend-shape list across.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        public float Duration { get; set; }
        /// <summary>
        /// Each entry pairs a blend-shape name with its curve; Upgrade assigns the old list
        /// directly, so entries are neither rebuilt nor renamed.
        /// </summary>
        [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V21.FacialAnimation old) => new FacialAnimation
        {
            Id = old.Id,
            Duration = old.Duration,
            BlendShapes = old.BlendShapes,
            HeadPose = PoseAnimation.Upgrade(old.HeadPose),
            CameraPose = PoseAnimation.Upgrade(old.CameraPose),
            LeftEye = RotationAnimation.Upgrade(old.LeftEye),
            RightEye = RotationAnimation.Upgrade(old.RightEye)
        };
    }
}

/*
 * Version-20 facial animation with a duration, named blend-shape curves, head and camera poses,
 * and one rotation for each eye. Upgrade converts the poses and eye rotations through their own
 * V20 Upgrade methods.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20 {
    public sealed class FacialAnimation {
        public int Id { get; set; }
        public float Duration { get; set; }
        /// <summary>
        /// Upgrade passes the old list object through, so both versions share the same key and
        /// curve pairs.
        /// </summary>
        [NotNull] public List<(string Key, AnimationCurve Value)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V19.FacialAnimation old) {
            return new FacialAnimation {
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
}

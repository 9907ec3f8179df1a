/*
 * Converts each version 10 animation record into its version 11 counterpart through one static
 * Upgrade factory per type. Simple fields such as Id, Duration, curve arrays and blend shape lists
 * are assigned straight across. Nested pose, rotation, landmark and position tracks go to their
 * own Upgrade methods, so the conversion recurses down the object tree. The factories hold no
 * state, so they can run in any order. SerializedProject.Upgrade maps its lists through each of
 * them except EstimatedPoseAnimation.Upgrade.
 */
using UnityEngine;
using JetBrains.Annotations;
using System.Linq;
using System.Collections.Generic;

namespace Brilemex.Serialization.V11 {
    public sealed class HumanAnimation {
        public int Id { get; set; }
        /// <summary>
        /// Assigned from version 10 without an Upgrade step, so the version 10 field must already
        /// hold AnimationCurve values; only the five pose tracks below are converted.
        /// </summary>
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        /// <summary>
        /// The new record keeps the old Id, as AnimationBundle.HumanAnimationId is also copied
        /// unchanged, so the two still match after the upgrade; a null argument throws
        /// NullReferenceException at the first member access.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V10.HumanAnimation old) => new HumanAnimation {
            Id = old.Id,
            Muscles = old.Muscles,
            Body = PoseAnimation.Upgrade(old.Body),
            LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
            RightFoot = PoseAnimation.Upgrade(old.RightFoot),
            LeftHand = PoseAnimation.Upgrade(old.LeftHand),
            RightHand = PoseAnimation.Upgrade(old.RightHand),
        };
    }

    public sealed class FacialAnimation {
        public int Id { get; set; }
        public float Duration { get; set; }
        /// <summary>
        /// Pairs of blend shape name and curve, assigned as is in Upgrade, so order and any
        /// repeated names come through unchanged.
        /// </summary>
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V10.FacialAnimation old) => new FacialAnimation {
            Id = old.Id,
            Duration = old.Duration,
            BlendShapes = old.BlendShapes,
            HeadPose = PoseAnimation.Upgrade(old.HeadPose),
            CameraPose = PoseAnimation.Upgrade(old.CameraPose),
            LeftEye = RotationAnimation.Upgrade(old.LeftEye),
            RightEye = RotationAnimation.Upgrade(old.RightEye),
        };
    }

    public sealed class AudioClipAnimation {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V10.AudioClipAnimation old) => new AudioClipAnimation {
            Id = old.Id,
            AudioClip = old.AudioClip,
        };
    }

    public sealed class LipSyncAnimation {
        public int Id { get; set; }
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V10.LipSyncAnimation old) => new LipSyncAnimation {
            Id = old.Id,
            BlendShapes = old.BlendShapes,
            Duration = old.Duration,
        };
    }

    public sealed class TransformAnimation {
        public int Id { get; set; }
        [NotNull] public PoseAnimation PoseAnimation { get; set; }

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] V10.TransformAnimation old) => new TransformAnimation {
            Id = old.Id,
            PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation),
        };
    }

    /// <summary>
    /// Unlike the other records here it has no Id, so its Upgrade converts only the three landmark
    /// arrays.
    /// </summary>
    public sealed class EstimatedPoseAnimation {
        [NotNull] public LandmarkAnimation[] BodyAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Each array is mapped element by element, so the result has the same length and order as
        /// the old one; a null array makes Select throw ArgumentNullException.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V10.EstimatedPoseAnimation old) => new EstimatedPoseAnimation {
            BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
        };
    }

    public sealed class TriangulatedPoseAnimation {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] BodyAnimation { get; set; }
        [NotNull] public PositionAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public PositionAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Uses the same element-wise mapping as EstimatedPoseAnimation, with
        /// PositionAnimation.Upgrade for each entry and the Id carried over.
        /// </summary>
        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V10.TriangulatedPoseAnimation old) => new TriangulatedPoseAnimation {
            Id = old.Id,
            BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
            LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
            RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
        };
    }
}

/*
 * Defines the version 15 form of each kind of recorded animation, and converts a version 14 object
 * of the same kind into it. Each static Upgrade builds a new object. Ids, numbers, flags, curves
 * and clip references are carried over. Nested poses, rotations, landmarks, positions and matrices
 * go through their own Upgrade methods, so the whole tree ends up in V15 types. Only the two
 * optional members of VideoAnimation are checked for null. Every other part of the old object is
 * passed on unchecked.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V15
{
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        /// <summary>
        /// The V14 types are named through global:: because, inside this namespace, the simple name
        /// Brilemex binds to the V15 Brilemex class rather than to the root namespace.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] global::Brilemex.Serialization.V14.HumanAnimation old)
        {
            // The Muscles array is stored exactly as the V14 getter returns it, not copied, so
            // both objects can refer to the same array. Each of the five pose tracks is rebuilt
            // through PoseAnimation.Upgrade.
            return new HumanAnimation
            {
                Id = old.Id,
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body),
                LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
                RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                LeftHand = PoseAnimation.Upgrade(old.LeftHand),
                RightHand = PoseAnimation.Upgrade(old.RightHand)
            };
        }
    }

    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        public float Duration { get; set; }
        [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] global::Brilemex.Serialization.V14.FacialAnimation old)
        {
            // Duration and the blend-shape list are carried over as they stand; the list is not
            // copied, so its name and curve pairs are the same entries the V14 object holds. The
            // head and camera poses and both eye rotations are converted into V15 types.
            return new FacialAnimation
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

    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] global::Brilemex.Serialization.V14.AudioClipAnimation old)
        {
            // Only two values move over: the id and the clip reference. The AudioClip instance
            // itself is reused, not duplicated.
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }

    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] global::Brilemex.Serialization.V14.LipSyncAnimation old)
        {
            // Like FacialAnimation, this keeps the V14 blend-shape list instance and its Duration
            // unchanged. No curve is resampled or converted.
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    public sealed class TransformAnimation
    {
        public int Id { get; set; }
        [NotNull] public PoseAnimation PoseAnimation { get; set; }

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] global::Brilemex.Serialization.V14.TransformAnimation old)
        {
            // The single pose track is the only part that needs converting; the Id is copied so
            // references by id keep matching.
            return new TransformAnimation
            {
                Id = old.Id,
                PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation)
            };
        }
    }

    /// <summary>
    /// Unlike the other animation types here, this one has no Id. It is reached through
    /// VideoAnimation.Mocap.
    /// </summary>
    public sealed class EstimatedPoseAnimation
    {
        [NotNull] public LandmarkAnimation[] BodyAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] RightHandAnimation { get; set; }

        [NotNull]
        public static EstimatedPoseAnimation Upgrade(
            [NotNull] global::Brilemex.Serialization.V14.EstimatedPoseAnimation old)
        {
            // Each landmark array is mapped element by element into a new array of the same length
            // and order. An empty array gives an empty array. A null array makes Select throw
            // ArgumentNullException.
            return new EstimatedPoseAnimation
            {
                BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }

    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] BodyAnimation { get; set; }
        [NotNull] public PositionAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public PositionAnimation[] RightHandAnimation { get; set; }

        [NotNull]
        public static TriangulatedPoseAnimation Upgrade(
            [NotNull] global::Brilemex.Serialization.V14.TriangulatedPoseAnimation old)
        {
            // Same mapping as EstimatedPoseAnimation, but with PositionAnimation.Upgrade and with
            // the Id kept. For example, a body array of 33 entries becomes a new array of 33
            // upgraded entries in the same order.
            return new TriangulatedPoseAnimation
            {
                Id = old.Id,
                BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray()
            };
        }
    }

    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public float Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }

        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }

        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] global::Brilemex.Serialization.V14.VideoAnimation old)
        {
            // Plain fields are copied one for one. IntrinsicsCalibrationPreset and Mocap may be
            // null, and each is upgraded only when present, so a null stays null. ExtrinsicsMatrix
            // is always passed to its Upgrade without a check.
            return new VideoAnimation
            {
                Id = old.Id,
                Path = old.Path,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = old.FrameRate,
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset != null ?
                    IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset) : null,
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap != null ? EstimatedPoseAnimation.Upgrade(old.Mocap) : null,
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }
}

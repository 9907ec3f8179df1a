/*
 * Converts a V12 project's animation data into the V13 shapes, with one static Upgrade per type
 * that reads the old object and returns a new one. Compound types hand their parts inward:
 * HumanAnimation, FacialAnimation and TransformAnimation pass their poses to
 * PoseAnimation.Upgrade, which passes on to PositionAnimation.Upgrade and
 * RotationAnimation.Upgrade, and array members are mapped element by element. Leaf values such as
 * AnimationCurve, AudioClip, blend-shape lists and plain arrays are assigned straight from the old
 * object, so the old and new graphs hold the same instances of those. Nothing here checks its
 * input, so a null argument, or a null member that is dereferenced or enumerated, throws.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using V12 = Brilemex.Serialization.V12;

namespace Brilemex.Serialization.V13
{
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade assigns this straight from the V12 object, so it is whatever array the old
        /// animation returned, not a new one.
        /// </summary>
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        /// <summary>
        /// Builds the result field by field. Id and Muscles are taken as they are, and each of the
        /// five poses is rebuilt through PoseAnimation.Upgrade. A null pose in the old object makes
        /// that call throw when it reads Position.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V12::HumanAnimation old) => new HumanAnimation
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

    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        public float Duration { get; set; }
        /// <summary>
        /// Named tuples pairing a blend-shape name with its curve. Upgrade assigns whatever list
        /// the old object returns, without building a new one.
        /// </summary>
        [NotNull] public List<(string Name, AnimationCurve Curve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// Duration and the blend-shape list pass through unchanged. The head and camera poses go
        /// through PoseAnimation.Upgrade and each eye goes through RotationAnimation.Upgrade, so
        /// all four must be non-null.
        /// </summary>
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V12::FacialAnimation old) => new FacialAnimation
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

    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade carries the Unity clip object over by reference; no audio data is read or
        /// duplicated.
        /// </summary>
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V12::AudioClipAnimation old) => new AudioClipAnimation { Id = old.Id, AudioClip = old.AudioClip };
    }

    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Has the same named-tuple shape as FacialAnimation.BlendShapes, and Upgrade takes the old
        /// list as it is.
        /// </summary>
        [NotNull] public List<(string Name, AnimationCurve Curve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V12::LipSyncAnimation old) => new LipSyncAnimation { Id = old.Id, BlendShapes = old.BlendShapes, Duration = old.Duration };
    }

    public sealed class TransformAnimation
    {
        public int Id { get; set; }
        [NotNull] public PoseAnimation PoseAnimation { get; set; }

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] V12::TransformAnimation old) => new TransformAnimation
        {
            Id = old.Id,
            PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation)
        };
    }

    /// <summary>
    /// Holds three landmark-curve arrays and, unlike the other animation types here, has no Id. In
    /// this file it appears only as the optional Mocap of a VideoAnimation.
    /// </summary>
    public sealed class EstimatedPoseAnimation
    {
        [NotNull] public LandmarkAnimation[] BodyAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Each array is rebuilt with Select and ToArray, which keeps its length and order: an old
        /// body array of 5 landmarks yields 5 new LandmarkAnimation objects at the same indices. A
        /// null array makes Select throw ArgumentNullException.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V12::EstimatedPoseAnimation old) => new EstimatedPoseAnimation
        {
            BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
        };
    }

    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] BodyAnimation { get; set; }
        [NotNull] public PositionAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public PositionAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Uses the same element-by-element mapping as EstimatedPoseAnimation.Upgrade, but through
        /// PositionAnimation.Upgrade, so each entry carries X, Y and Z curves and no visibility.
        /// </summary>
        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V12::TriangulatedPoseAnimation old) => new TriangulatedPoseAnimation
        {
            Id = old.Id,
            BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
            LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
            RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray()
        };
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

        /// <summary>
        /// Most fields are copied as they are. The two optional members are null-checked first, so
        /// a missing preset or Mocap stays null instead of being passed to an Upgrade method.
        /// ExtrinsicsMatrix has no such check and is always handed to ExtrinsicsMatrix.Upgrade.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V12::VideoAnimation old) => new VideoAnimation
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
            IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
            ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
            Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
            Rotation = old.Rotation,
            FlippedX = old.FlippedX,
            FlippedY = old.FlippedY
        };
    }

    /// <summary>
    /// Upgrade takes over these four arrays as they are, and nothing here checks their lengths
    /// against each other.
    /// </summary>
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V12::EstimatedMotion old) => new EstimatedMotion
        {
            Values = old.Values,
            HasBody = old.HasBody,
            HasLeftHand = old.HasLeftHand,
            HasRightHand = old.HasRightHand
        };
    }

    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Creates a new wrapper and converts both halves. The curves under Position stay shared
        /// with the old object because PositionAnimation.Upgrade assigns them directly.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V12::PoseAnimation old) => new PoseAnimation
        {
            Position = PositionAnimation.Upgrade(old.Position),
            Rotation = RotationAnimation.Upgrade(old.Rotation)
        };
    }

    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        /// <summary>
        /// Copies the four curve references; no curve is cloned or resampled.
        /// </summary>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V12::LandmarkAnimation old) => new LandmarkAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Visibility = old.Visibility
        };
    }

    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V12::PositionAnimation old) => new PositionAnimation { X = old.X, Y = old.Y, Z = old.Z };
    }
}

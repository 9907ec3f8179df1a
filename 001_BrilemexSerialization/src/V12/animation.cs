/*
 * Holds the V12 animation data types, each with an Upgrade that builds it from its V11
 * counterpart. Leaf types copy their curves and values straight across. Composite types delegate:
 * human, facial and transform animations rebuild their poses through PoseAnimation.Upgrade, which
 * calls the position and rotation upgrades, while the estimated and triangulated pose types
 * upgrade their arrays element by element. AnimationBundle refers to animations only by integer
 * id, and VideoAnimation gathers a video's calibration, extrinsics and optional pose estimate.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V12
{
    /// <summary>
    /// Refers to animations by integer id instead of holding them; each single slot is a nullable
    /// int, and a null V11 id stays null through Upgrade.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }

        [CanBeNull] public int? FacialAnimationId { get; set; }

        [CanBeNull] public int? LipSyncAnimationId { get; set; }

        [CanBeNull] public int? AudioClipAnimationId { get; set; }

        [CanBeNull] public int? TransformAnimationId { get; set; }

        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }

        /// <summary>
        /// Unlike the single-id slots this is a list; Upgrade assigns the old value to it directly.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V11.AnimationBundle old)
        {
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }

    public sealed class HumanAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public AnimationCurve[] Muscles { get; set; } = null!;

        [NotNull]
        public PoseAnimation Body { get; set; } = null!;

        [NotNull]
        public PoseAnimation LeftFoot { get; set; } = null!;

        [NotNull]
        public PoseAnimation RightFoot { get; set; } = null!;

        [NotNull]
        public PoseAnimation LeftHand { get; set; } = null!;

        [NotNull]
        public PoseAnimation RightHand { get; set; } = null!;

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V11.HumanAnimation old)
        {
            // Muscle curves are assigned across as they are, while each of the five poses goes
            // through PoseAnimation.Upgrade. None of the poses is null-checked, so a null one
            // throws NullReferenceException when its Position is read.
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

        [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; } = null!;

        [NotNull]
        public PoseAnimation HeadPose { get; set; }

        [NotNull]
        public PoseAnimation CameraPose { get; set; }

        [NotNull]
        public RotationAnimation LeftEye { get; set; }

        [NotNull]
        public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V11.FacialAnimation old)
        {
            // Blend shapes and duration pass through unchanged; head and camera poses go through
            // PoseAnimation.Upgrade, and each eye through RotationAnimation.Upgrade, which copies
            // its four component curves.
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

        [NotNull]
        public AudioClip AudioClip { get; set; } = null!;

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V11.AudioClipAnimation old)
        {
            // The Unity AudioClip is assigned from the old object with no conversion.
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

        [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; } = null!;

        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V11.LipSyncAnimation old)
        {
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

        [NotNull]
        public PoseAnimation PoseAnimation { get; set; } = null!;

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] V11.TransformAnimation old)
        {
            // The single pose is rebuilt through PoseAnimation.Upgrade, the same path the human
            // and facial poses take.
            return new TransformAnimation
            {
                Id = old.Id,
                PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation)
            };
        }
    }

    /// <summary>
    /// Unlike TriangulatedPoseAnimation it carries no Id, and its elements are LandmarkAnimation,
    /// which adds a visibility curve, rather than PositionAnimation.
    /// </summary>
    public sealed class EstimatedPoseAnimation
    {
        [NotNull]
        public LandmarkAnimation[] BodyAnimation { get; set; } = null!;

        [NotNull]
        public LandmarkAnimation[] LeftHandAnimation { get; set; } = null!;

        [NotNull]
        public LandmarkAnimation[] RightHandAnimation { get; set; } = null!;

        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V11.EstimatedPoseAnimation old)
        {
            // Select followed by ToArray keeps element order, so index i of each new array is the
            // upgraded element i of the old one; a null old array makes Select throw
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

        [NotNull]
        public PositionAnimation[] BodyAnimation { get; set; } = null!;

        [NotNull]
        public PositionAnimation[] LeftHandAnimation { get; set; } = null!;

        [NotNull]
        public PositionAnimation[] RightHandAnimation { get; set; } = null!;

        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V11.TriangulatedPoseAnimation old)
        {
            // Each element goes through PositionAnimation.Upgrade, which copies its three axis
            // curves, with the order of the old arrays kept.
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

        [NotNull]
        public string Path { get; set; } = null!;

        public float Duration { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public float FrameRate { get; set; }

        public float SyncOffset { get; set; }

        public bool Muted { get; set; }

        public int ResolutionIndex { get; set; }

        [CanBeNull]
        public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        [CanBeNull]
        public EstimatedPoseAnimation Mocap { get; set; }

        public int Rotation { get; set; }

        public bool FlippedX { get; set; }

        public bool FlippedY { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V11.VideoAnimation old)
        {
            // The two optional parts, IntrinsicsCalibrationPreset and Mocap, are checked for null
            // first, so a video without them upgrades to null there instead of passing null into
            // their Upgrade methods. ExtrinsicsMatrix has no such check and is always passed to
            // its Upgrade. All other fields are copied unchanged.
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
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }

    public sealed class EstimatedMotion
    {
        [NotNull]
        public double[] Values { get; set; } = null!;

        [NotNull]
        public byte[] HasBody { get; set; } = null!;

        [NotNull]
        public byte[] HasLeftHand { get; set; } = null!;

        [NotNull]
        public byte[] HasRightHand { get; set; } = null!;

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V11.EstimatedMotion old)
        {
            // All four arrays are assigned from the old object as they are; their lengths are not
            // checked against each other.
            return new EstimatedMotion
            {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
        }
    }

    /// <summary>
    /// Pairs a position track with a rotation track. The human, facial and transform upgrades all
    /// route their poses through this Upgrade, so a change here affects each of them.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull]
        public PositionAnimation Position { get; set; } = null!;

        [NotNull]
        public RotationAnimation Rotation { get; set; } = null!;

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V11.PoseAnimation old)
        {
            // Neither part is null-checked: a null old Position or Rotation throws
            // NullReferenceException inside the called Upgrade when it reads X.
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    /// <summary>
    /// Same shape as PositionAnimation plus a Visibility curve kept alongside the three coordinate
    /// curves.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; } = null!;

        [NotNull]
        public AnimationCurve Y { get; set; } = null!;

        [NotNull]
        public AnimationCurve Z { get; set; } = null!;

        [NotNull]
        public AnimationCurve Visibility { get; set; } = null!;

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V11.LandmarkAnimation old)
        {
            return new LandmarkAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
        }
    }

    /// <summary>
    /// Three independent curves, one per axis; Upgrade assigns each old curve across.
    /// </summary>
    public sealed class PositionAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; } = null!;

        [NotNull]
        public AnimationCurve Y { get; set; } = null!;

        [NotNull]
        public AnimationCurve Z { get; set; } = null!;

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V11.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }

    /// <summary>
    /// Stores a rotation as four curves X, Y, Z and W, one per component of a quaternion, each
    /// animated separately.
    /// </summary>
    public sealed class RotationAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; } = null!;

        [NotNull]
        public AnimationCurve Y { get; set; } = null!;

        [NotNull]
        public AnimationCurve Z { get; set; } = null!;

        [NotNull]
        public AnimationCurve W { get; set; } = null!;

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V11.RotationAnimation old)
        {
            return new RotationAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
        }
    }
}

/*
 * Defines the V18 records for each kind of take animation and for estimated motion, and turns V17
 * records into them. SerializedProject.Upgrade maps each entry of its animation lists through the
 * matching Upgrade here. Those methods call the pose, position, rotation and landmark Upgrade
 * methods to rebuild nested wrappers. Plain values and Id fields are copied unchanged, and arrays,
 * lists, clips and curves are handed over as they are, with no cloning. VideoAnimation is the one
 * type here with optional parts, and its Upgrade checks each of them for null before converting
 * it.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Brilemex.Serialization.V18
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
        /// The five poses go through PoseAnimation.Upgrade one by one, and each must be non-null or
        /// the nested call throws when it reads Position. Muscles is assigned as is, with no copy
        /// made here.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V17.HumanAnimation old)
        {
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

        /// <summary>
        /// Pairs of a name and its curve. Upgrade assigns the V17 list directly, with no copy made
        /// here, so the entries and their order are those of the old record.
        /// </summary>
        [NotNull] public List<ValueTuple<string, AnimationCurve>> BlendShapes { get; set; }

        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// The head and camera poses take the PoseAnimation path. The eyes use
        /// RotationAnimation.Upgrade alone because they hold only rotation curves.
        /// </summary>
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V17.FacialAnimation old)
        {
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
        public static AudioClipAnimation Upgrade([NotNull] V17.AudioClipAnimation old)
        {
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

        [NotNull] public List<ValueTuple<string, AnimationCurve>> BlendShapes { get; set; }

        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V17.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    public sealed class EstimatedPoseAnimation
    {
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        /// <summary>
        /// Maps each landmark in order through LandmarkAnimation.Upgrade. A three-landmark array
        /// comes back as a new three-element array in the same order. An empty array gives an empty
        /// array, and a null array makes Select throw ArgumentNullException.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V17.EstimatedPoseAnimation old)
        {
            return new EstimatedPoseAnimation
            {
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }

    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        /// <summary>
        /// Follows the same pattern as EstimatedPoseAnimation, over PositionAnimation. The array is
        /// new, its length and order match old, and the curves inside it are reused.
        /// </summary>
        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V17.TriangulatedPoseAnimation old)
        {
            return new TriangulatedPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations
                                        .Select(PositionAnimation.Upgrade).ToArray()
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

        /// <summary>
        /// IntrinsicsCalibrationPreset and Mocap may be null, so they are checked first: null stays
        /// null and only values that are present get converted. ExtrinsicsMatrix has no such check
        /// and goes straight to its Upgrade. The V18 prefix names the types explicitly where
        /// properties share their names.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V17.VideoAnimation old)
        {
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
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null
                                            ? null
                                            : V18.IntrinsicsCalibrationPreset.Upgrade(
                                                old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = V18.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }

    public sealed class EstimatedMotion
    {
        /// <summary>
        /// Upgrade copies the four array references without checking or resizing them, so their
        /// lengths are whatever the V17 record held.
        /// </summary>
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V17.EstimatedMotion old)
        {
            return new EstimatedMotion
            {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
        }
    }
}

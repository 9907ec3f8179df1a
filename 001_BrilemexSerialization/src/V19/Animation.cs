/*
 * Defines the V19 form of each animation record, and each type has a static Upgrade that builds it
 * from the matching V18 record. Upgrades nest. HumanAnimation and FacialAnimation call
 * PoseAnimation.Upgrade, which splits into PositionAnimation.Upgrade and
 * RotationAnimation.Upgrade, and VideoAnimation reaches LandmarkAnimation through
 * EstimatedPoseAnimation. Leaf values such as AnimationCurve properties, arrays, lists and the
 * AudioClip are assigned directly rather than passed through another Upgrade. No method keeps
 * state or checks its argument, so a null record handed to any Upgrade here throws
 * NullReferenceException when its members are read.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilemex.Serialization.V19
{
    [Serializable]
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
        /// All five pose tracks go through PoseAnimation.Upgrade, so each of them must be non-null
        /// in the V18 record. Muscles is assigned directly, which keeps its length and curve order.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] Serialization.V18.HumanAnimation old)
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

    [Serializable]
    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        public float Duration { get; set; }
        /// <summary>
        /// The tuple elements are unnamed, so code reading a pair uses Item1 for the string and
        /// Item2 for the curve.
        /// </summary>
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// HeadPose and CameraPose get the full position-and-rotation upgrade, while the eyes carry
        /// only rotation curves and go through RotationAnimation.Upgrade. Duration is copied
        /// unchanged.
        /// </summary>
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] Serialization.V18.FacialAnimation old)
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

    [Serializable]
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }

        /// <summary>
        /// Both members are assigned without conversion, so unlike the nested records, a null
        /// AudioClip passes through here without an exception.
        /// </summary>
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] Serialization.V18.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }

    [Serializable]
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] Serialization.V18.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    [Serializable]
    public sealed class EstimatedPoseAnimation
    {
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        /// <summary>
        /// Select followed by ToArray builds a new array of the same length and order, where index
        /// i upgrades old index i, and an empty source gives an empty array. A null
        /// LandmarksAnimation array makes Select throw ArgumentNullException, and a null element
        /// throws inside LandmarkAnimation.Upgrade when its X is read.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] Serialization.V18.EstimatedPoseAnimation old)
        {
            return new EstimatedPoseAnimation
            {
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }

    [Serializable]
    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] Serialization.V18.TriangulatedPoseAnimation old)
        {
            // Uses the same element-by-element mapping as EstimatedPoseAnimation, so the count and
            // order of PositionAnimations are kept.
            return new TriangulatedPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray()
            };
        }
    }

    [Serializable]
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
        public static VideoAnimation Upgrade([NotNull] Serialization.V18.VideoAnimation old)
        {
            // The preset and Mocap are checked for null before upgrading because their Upgrade
            // methods read members of the old object. ExtrinsicsMatrix is passed to its Upgrade
            // without such a check. Every other member is a plain value copied one to one.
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
                    : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }

    [Serializable]
    public sealed class EstimatedMotion
    {
        /// <summary>
        /// All four arrays are assigned unchanged, so any index pairing between Values and the
        /// three byte arrays carries over exactly as it was in the V18 record.
        /// </summary>
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] Serialization.V18.EstimatedMotion old)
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

    [Serializable]
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Both parts of the old pose must be non-null, because each callee reads X, Y and Z from
        /// its argument.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] Serialization.V18.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    [Serializable]
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        /// <summary>
        /// Visibility takes the fourth slot that W holds in RotationAnimation, and it is copied the
        /// same way as the coordinate curves.
        /// </summary>
        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] Serialization.V18.LandmarkAnimation old)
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

    [Serializable]
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] Serialization.V18.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }

    [Serializable]
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }
        
        /// <summary>
        /// Each component curve is assigned as it stands, and the upgrade applies no normalisation
        /// or other change to the W curve or any other component.
        /// </summary>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] Serialization.V18.RotationAnimation old)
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

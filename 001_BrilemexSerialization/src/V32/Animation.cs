/*
 * Defines the V32 animation records and converts each one from its V31 counterpart through a
 * static Upgrade method. Container types call the Upgrade of their parts, so human and facial
 * animations get new pose, position and rotation objects. Curves, the audio clip, blend shape
 * lists and the muscle array are the same instances as in the V31 object, not copies. Enum-typed
 * fields are converted by numeric cast. The only real reshaping is in VideoAnimation, which folds
 * the old rotation number and two flip flags into one VideoTransformation value and throws on a
 * rotation it does not know.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex.Serialization.V32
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
        /// Id is copied without renumbering. Muscles is the same array as in the V31 object, so a
        /// later change to it through either object shows in both. Each of the five poses becomes a
        /// new PoseAnimation built by PoseAnimation.Upgrade.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V31.HumanAnimation old)
        {
            return new HumanAnimation()
            {
                Id = old.Id,
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body),
                LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
                RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                LeftHand = PoseAnimation.Upgrade(old.LeftHand),
                RightHand = PoseAnimation.Upgrade(old.RightHand),
            };
        }
    }


    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<(string TrackName, AnimationCurve Curve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// BlendShapes is the same list instance as in the old object, so the track order and
        /// curves stay exactly as they were. Head and camera poses go through
        /// PoseAnimation.Upgrade, and each eye goes through RotationAnimation.Upgrade.
        /// </summary>
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V31.FacialAnimation old)
        {
            return new FacialAnimation()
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


    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }

        /// <summary>
        /// The AudioClip reference is carried over as is; the clip itself is not duplicated.
        /// </summary>
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V31.AudioClipAnimation old)
        {
            return new AudioClipAnimation()
            {
                Id = old.Id,
                AudioClip = old.AudioClip,
            };
        }
    }


    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<(string TrackName, AnimationCurve Curve)> BlendShapes { get; set; }

        /// <summary>
        /// As in FacialAnimation, the V32 object shares the old BlendShapes list rather than
        /// holding a copy of it.
        /// </summary>
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V31.LipSyncAnimation old)
        {
            return new LipSyncAnimation()
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
            };
        }
    }


    public sealed class MocapPoseAnimation
    {
        public TypeDiscriminator Type { get; set; }
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }
        
        /// <summary>
        /// Type is cast numerically. A value outside BlazePose and AldatiaPose passes through
        /// without error.
        /// </summary>
        [NotNull]
        public static MocapPoseAnimation Upgrade([NotNull] V31.MocapPoseAnimation old)
        {
            // Select keeps the order and count of the landmarks, so landmark i of the old
            // animation becomes landmark i of the new one.
            return new MocapPoseAnimation()
            {
                Type = (TypeDiscriminator)old.Type,
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            };
        }

        /// <summary>
        /// With no explicit values, BlazePose is 0 and AldatiaPose is 1. These are the numbers the
        /// cast in Upgrade maps onto.
        /// </summary>
        public enum TypeDiscriminator
        {
            BlazePose,
            AldatiaPose,
        }
    }


    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static WorldPoseAnimation Upgrade([NotNull] V31.WorldPoseAnimation old)
        {
            // Each position animation is upgraded in order into a new array of the same length.
            return new WorldPoseAnimation()
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
            };
        }
    }


    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public int Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Rational FrameRate { get; set; }
        public int SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [CanBeNull] public MocapPoseAnimation Mocap { get; set; }
        public VideoTransformation Transformation { get; set; }

        /// <summary>
        /// Copies the scalar fields, upgrades FrameRate and ExtrinsicsMatrix, and keeps
        /// IntrinsicsCalibrationPreset and Mocap null when they were null in the old object.
        /// Transformation is then derived from the old Rotation, FlippedX and FlippedY.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V31.VideoAnimation old)
        {
            // Transformation is left out of this initializer and is set by the switch below. Every
            // accepted rotation assigns it in each of its four flag combinations.
            var va = new VideoAnimation()
            {
                Id = old.Id,
                Path = old.Path,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = Rational.Upgrade(old.FrameRate),
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset is null ? null : V32.IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = V32.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap is null ? null : V32.MocapPoseAnimation.Upgrade(old.Mocap),
            };
            var rotation = old.Rotation;
            var flippedX = old.FlippedX;
            var flippedY = old.FlippedY;
            // Rotations 0 and 2 both map into the Rotate180 family, and rotations 1 and 3 both map
            // into the Rotate270 family. They differ in how the two flip flags are applied.
            switch (rotation)
            {
                // For rotation 0, each flag is the opposite of rotation 2. No flips give
                // Rotate180FlipXY, and both flips give plain Rotate180.
                case 0:
                    if (flippedX)
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate180;
                        else
                            va.Transformation = VideoTransformation.Rotate180FlipY;
                    }
                    else
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate180FlipX;
                        else
                            va.Transformation = VideoTransformation.Rotate180FlipXY;
                    }
                    break;
                // For rotation 3, the flags map straight across: FlippedX adds FlipX and FlippedY
                // adds FlipY.
                case 3:
                    if (flippedX)
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate270FlipXY;
                        else
                            va.Transformation = VideoTransformation.Rotate270FlipX;
                    }
                    else
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate270FlipY;
                        else
                            va.Transformation = VideoTransformation.Rotate270;
                    }
                    break;
                // For rotation 2, the flags map straight across onto the Rotate180 family, the
                // same way rotation 3 does onto Rotate270.
                case 2:
                    if (flippedX)
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate180FlipXY;
                        else
                            va.Transformation = VideoTransformation.Rotate180FlipX;
                    }
                    else
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate180FlipY;
                        else
                            va.Transformation = VideoTransformation.Rotate180;
                    }
                    break;
                // For rotation 1, both flags are toggled relative to rotation 3. For example,
                // FlippedX true and FlippedY false gives Rotate270FlipY.
                case 1:
                    if (flippedX)
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate270;
                        else
                            va.Transformation = VideoTransformation.Rotate270FlipY;
                    }
                    else
                    {
                        if (flippedY)
                            va.Transformation = VideoTransformation.Rotate270FlipX;
                        else
                            va.Transformation = VideoTransformation.Rotate270FlipXY;
                    }
                    break;
                // Any other rotation value, such as 4 or -1, throws here. Nothing in this upgrade
                // path catches it, so SerializedProject.Upgrade fails for the whole project.
                default: throw new ArgumentOutOfRangeException();
            }
            return va;
        }
    }

    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Splits the pose into its position and rotation parts and upgrades each separately,
        /// giving a new PoseAnimation.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V31.PoseAnimation old)
        {
            return new PoseAnimation()
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation),
            };
        }
    }

    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        /// <summary>
        /// All four curves, including Visibility, are the same instances as in the old landmark.
        /// </summary>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V31.LandmarkAnimation old)
        {
            return new LandmarkAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility,
            };
        }
    }

    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        public PositionUnit Unit { get; set; }
        public CoordinateSystem System { get; set; }

        /// <summary>
        /// The X, Y and Z curves are shared with the old object. Unit and System are cast by
        /// numeric value, so each old value becomes whichever V32 member has the same number.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V31.PositionAnimation old)
        {
            return new PositionAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Unit = (PositionUnit)old.Unit,
                System = (CoordinateSystem)old.System,
            };
        }
    }

    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        /// <summary>
        /// The four component curves are reused unchanged; nothing here normalizes or rescales the
        /// quaternion data.
        /// </summary>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V31.RotationAnimation old)
        {
            return new RotationAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W,
            };
        }
    }
}

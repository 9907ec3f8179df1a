/*
 * Converts the version 29 animation data model into the version 30 one, type by type: each class
 * here has a static Upgrade that takes its V29 counterpart and returns a new instance. Composite
 * types call the Upgrade of their parts. HumanAnimation and FacialAnimation go through
 * PoseAnimation.Upgrade, which reaches PositionAnimation.Upgrade and RotationAnimation.Upgrade,
 * while arrays of landmarks and positions are mapped element by element with LINQ. Ids are carried
 * over unchanged, so the ids stored in an AnimationBundle still match the Id of the upgraded
 * animations. The unit and coordinate system of position curves are not read from the old model;
 * they are filled with fixed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V30
{
    /// <summary>
    /// Holds animation ids rather than animations: each single slot is an optional id, and video
    /// ids are a list, so any number of them can be referenced.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? WorldPoseAnimationId { get; set; }
        /// <summary>
        /// The null! initializer only quiets the nullable checker; an instance built without
        /// setting this property still holds null, and Upgrade assigns it from the old bundle as
        /// is.
        /// </summary>
        [NotNull]  public List<int> VideoAnimationIds { get; set; } = null!;

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V29.AnimationBundle old)
        {
            // Ids are copied without lookup or validation. Every animation Upgrade in this file
            // keeps its Id, so the bundle and its animations can be upgraded in any order and
            // still match.
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                WorldPoseAnimationId = old.WorldPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds,
            };
        }
    }

    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Muscle curves are handed to the new object without conversion; only the five pose
        /// animations below go through an Upgrade.
        /// </summary>
        [NotNull] public AnimationCurve[] Muscles { get; set; } = null!;
        [NotNull] public PoseAnimation Body { get; set; } = null!;
        [NotNull] public PoseAnimation LeftFoot { get; set; } = null!;
        [NotNull] public PoseAnimation RightFoot { get; set; } = null!;
        [NotNull] public PoseAnimation LeftHand { get; set; } = null!;
        [NotNull] public PoseAnimation RightHand { get; set; } = null!;

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V29.HumanAnimation old)
        {
            // Each of the five poses passes through PoseAnimation.Upgrade, so their position
            // curves come out tagged with meters and the Unity coordinate system, whatever the old
            // data held.
            return new HumanAnimation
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

        /// <summary>
        ///     Maps a BlendShape name to animation curve.
        /// </summary>
        [NotNull]
        public List<(string, AnimationCurve)> BlendShapes { get; set; } = null!;

        [NotNull] public PoseAnimation HeadPose { get; set; } = null!;
        [NotNull] public PoseAnimation CameraPose { get; set; } = null!;
        /// <summary>
        /// The eyes carry only rotation, unlike HeadPose and CameraPose, which also carry position
        /// and so pick up the fixed unit and coordinate system on upgrade.
        /// </summary>
        [NotNull] public RotationAnimation LeftEye { get; set; } = null!;
        [NotNull] public RotationAnimation RightEye { get; set; } = null!;

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V29.FacialAnimation old)
        {
            // BlendShapes is assigned from the old list without per-entry conversion; only the
            // pose and eye members go through nested Upgrade calls.
            return new FacialAnimation
            {
                Id = old.Id,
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
        [NotNull] public AudioClip AudioClip { get; set; } = null!;

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V29.AudioClipAnimation old)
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

        /// <summary>
        ///     Maps a BlendShape name to animation curve.
        /// </summary>
        [NotNull]
        public List<(string, AnimationCurve)> BlendShapes { get; set; } = null!;

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V29.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes
            };
        }
    }

    /// <summary>
    /// The type is cast by number, so BlazePose must stay 0 and AldatiaPose must stay 1 to match
    /// the version 29 values.
    /// </summary>
    public sealed class MocapPoseAnimation
    {
        public TypeDiscriminator Type { get; set; }

        public enum TypeDiscriminator
        {
            BlazePose = 0,
            AldatiaPose = 1,
        }

        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; } = null!;

        [NotNull]
        public static MocapPoseAnimation Upgrade([NotNull] V29.MocapPoseAnimation old)
        {
            // The enum cast keeps the number, so a value outside 0 and 1 carries through as an
            // unnamed enum value rather than failing. Landmarks are upgraded one by one in their
            // original order, and a null array makes Select throw ArgumentNullException.
            return new MocapPoseAnimation
            {
                Type = (TypeDiscriminator)old.Type,
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }

    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; } = null!;

        [NotNull]
        public static WorldPoseAnimation Upgrade([NotNull] V29.WorldPoseAnimation old)
        {
            // Each position entry is upgraded in order, which sets its unit to meters and its
            // system to Unity; a null array makes Select throw ArgumentNullException.
            return new WorldPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
            };
        }
    }

    public sealed class VideoAnimation
    {
        public int Id { get; set; }

        [NotNull] public string Path { get; set; } = null!;

        public int Duration { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public Rational FrameRate { get; set; }

        public int SyncOffset { get; set; }

        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// Optional: Upgrade keeps a null preset as null instead of calling the nested Upgrade on
        /// it, and Mocap below is handled the same way.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        /// <summary>
        /// Required, so Upgrade passes it straight to ExtrinsicsMatrix.Upgrade with no null test,
        /// unlike the two optional members around it.
        /// </summary>
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; } = null!;
        [CanBeNull] public MocapPoseAnimation Mocap { get; set; }
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V29.VideoAnimation old)
        {
            // FrameRate, the two calibration members and Mocap go through their own Upgrade; every
            // other field, Path included, is copied unchanged.
            return new VideoAnimation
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
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null
                    : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY,
            };
        }
    }

    /// <summary>
    /// Upgrade passes the value array and the three byte arrays over without conversion and without
    /// checking that their lengths agree.
    /// </summary>
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; } = null!;
        [NotNull] public byte[] HasBody { get; set; } = null!;
        [NotNull] public byte[] HasLeftHand { get; set; } = null!;
        [NotNull] public byte[] HasRightHand { get; set; } = null!;

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V29.EstimatedMotion old)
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

    /// <summary>
    /// Shared building block through which both HumanAnimation and FacialAnimation reach the fixed
    /// position defaults.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; } = null!;
        [NotNull] public RotationAnimation Rotation { get; set; } = null!;

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V29.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    /// <summary>
    /// Unlike PositionAnimation, it has no unit or coordinate system, so its curves, including
    /// Visibility, are carried over with no defaults added.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; } = null!;
        [NotNull] public AnimationCurve Y { get; set; } = null!;
        [NotNull] public AnimationCurve Z { get; set; } = null!;
        [NotNull] public AnimationCurve Visibility { get; set; } = null!;

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V29.LandmarkAnimation old)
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

    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; } = null!;
        [NotNull] public AnimationCurve Y { get; set; } = null!;
        [NotNull] public AnimationCurve Z { get; set; } = null!;
        /// <summary>
        /// Upgrade never reads these two from the old model; the old position type supplies only
        /// its three curves.
        /// </summary>
        public PositionUnit Unit { get; set; }
        public CoordinateSystem System { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V29.PositionAnimation old)
        {
            // For example, an old head position with curves X, Y and Z yields a new one with the
            // same three curves, Unit Meter and System Unity; no curve value is scaled or
            // transformed.
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Unit = PositionUnit.Meter,
                System = CoordinateSystem.Unity
            };
        }
    }

    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; } = null!;
        [NotNull] public AnimationCurve Y { get; set; } = null!;
        [NotNull] public AnimationCurve Z { get; set; } = null!;
        [NotNull] public AnimationCurve W { get; set; } = null!;

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V29.RotationAnimation old)
        {
            // The four curves are copied without any change.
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

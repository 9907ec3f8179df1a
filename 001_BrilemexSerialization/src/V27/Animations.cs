/*
 * Defines the V27 animation records, and each class has a static Upgrade that builds the V27
 * object from its V26 counterpart. Composite records pass their parts to the Upgrade of the part's
 * class: pose data goes through PoseAnimation.Upgrade, which calls PositionAnimation.Upgrade and
 * RotationAnimation.Upgrade. Arrays of parts are rebuilt with Select and ToArray, so element order
 * is kept. Curves, clips, plain arrays and lists are assigned as the V26 getters return them. Only
 * VideoAnimation's optional parts are null-checked; any other null part throws inside the nested
 * Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

#pragma warning disable 1591

namespace Brilemex.Serialization.V27
{
    /// <summary>
    /// Bundles muscle curves with five pose tracks; every Upgrade in this file sets every property
    /// of its class, and this one is no exception.
    /// </summary>
    public sealed class HumanAnimation
    {
        public int Id { get; set; }

        [NotNull] public AnimationCurve[] Muscles { get; set; }

        [NotNull] public PoseAnimation Body { get; set; }

        [NotNull] public PoseAnimation LeftFoot { get; set; }

        [NotNull] public PoseAnimation RightFoot { get; set; }

        [NotNull] public PoseAnimation LeftHand { get; set; }

        [NotNull] public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V26.HumanAnimation old)
        {
            // Muscles is assigned without conversion; each of the five poses is rebuilt, so a null
            // pose in the old object throws NullReferenceException when PoseAnimation.Upgrade
            // reads its Position.
            return new HumanAnimation {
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

    /// <summary>
    /// Holds blend-shape curves together with head, camera and per-eye tracks, which share the same
    /// Duration.
    /// </summary>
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
        public static FacialAnimation Upgrade([NotNull] V26.FacialAnimation old)
        {
            // BlendShapes can be assigned directly only because List<T> is invariant in C#, so the
            // V26 property must already be exactly a list of (string, AnimationCurve) tuples;
            // changing the tuple type in either version would need a per-item conversion here.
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

    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }

        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V26.AudioClipAnimation old)
        {
            return new AudioClipAnimation { Id = old.Id, AudioClip = old.AudioClip };
        }
    }

    /// <summary>
    /// Same blend-shape list shape as FacialAnimation, but without pose or eye tracks.
    /// </summary>
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }

        [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }

        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V26.LipSyncAnimation old)
        {
            return new LipSyncAnimation {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    /// <summary>
    /// The enum cast works by integer value. Reordering BlazePose or AldatiaPose, or inserting a
    /// member, would remap existing data to a different type.
    /// </summary>
    public sealed class MocapPoseAnimation
    {
        public enum TypeDiscriminator
        {
            BlazePose,
            AldatiaPose
        }

        public TypeDiscriminator Type { get; set; }

        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        [NotNull]
        public static MocapPoseAnimation Upgrade([NotNull] V26.MocapPoseAnimation old)
        {
            // Landmarks are converted in order, so landmark i in V26 stays landmark i here; an
            // empty array gives an empty array, while a null array makes Select throw
            // ArgumentNullException.
            return new MocapPoseAnimation {
                Type = (TypeDiscriminator) old.Type,
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }

    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }

        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static WorldPoseAnimation Upgrade([NotNull] V26.WorldPoseAnimation old)
        {
            // Position tracks are rebuilt element by element in their stored order, with the same
            // null and empty behaviour as the landmark array.
            return new WorldPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray()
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

        /// <summary>
        /// Null means no preset; Upgrade keeps that null instead of calling
        /// IntrinsicsCalibrationPreset.Upgrade.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        [CanBeNull] public MocapPoseAnimation Mocap { get; set; }

        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V26.VideoAnimation old)
        {
            // Only IntrinsicsCalibrationPreset and Mocap are null-checked before upgrading;
            // ExtrinsicsMatrix is always passed to its Upgrade, and every other value is carried
            // over unchanged.
            return new VideoAnimation {
                Id = old.Id, Path = old.Path, Duration = old.Duration, Width = old.Width, Height = old.Height,
                FrameRate = old.FrameRate, SyncOffset = old.SyncOffset, Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix), 
                Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap), 
                Rotation = old.Rotation, FlippedX = old.FlippedX, FlippedY = old.FlippedY
            };
        }
    }

    /// <summary>
    /// Nothing here ties the length of Values to the three byte arrays; Upgrade assigns all four
    /// arrays as the V26 getters return them.
    /// </summary>
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }

        [NotNull] public byte[] HasBody { get; set; }

        [NotNull] public byte[] HasLeftHand { get; set; }

        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V26.EstimatedMotion old)
        {
            return new EstimatedMotion {
                Values = old.Values, HasBody = old.HasBody, HasLeftHand = old.HasLeftHand, HasRightHand = old.HasRightHand
            };
        }
    }

    /// <summary>
    /// One position track and one rotation track, used for every pose in HumanAnimation and
    /// FacialAnimation.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }

        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V26.PoseAnimation old)
        {
            return new PoseAnimation {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    /// <summary>
    /// Per-landmark X, Y and Z curves plus a Visibility curve; the upgrade maps each curve to the
    /// property of the same name.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }

        [NotNull] public AnimationCurve Y { get; set; }

        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V26.LandmarkAnimation old)
        {
            return new LandmarkAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
        }
    }

    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }

        [NotNull] public AnimationCurve Y { get; set; }

        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V26.PositionAnimation old)
        {
            return new PositionAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }

    /// <summary>
    /// Four curves named X, Y, Z and W; Upgrade copies each into the same-named property, so the
    /// component order must match between versions.
    /// </summary>
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }

        [NotNull] public AnimationCurve Y { get; set; }

        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V26.RotationAnimation old)
        {
            return new RotationAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
        }
    }
}

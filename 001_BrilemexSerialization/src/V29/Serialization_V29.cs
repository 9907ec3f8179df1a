/*
 * Defines the V29 shapes of saved animation, timeline, clip, filter, camera calibration and scene
 * data, each paired with a static Upgrade that builds it from the matching V28 type reached
 * through the Old alias. Upgrades nest: Timeline.Upgrade maps each Track, Track maps each Clip,
 * and Clip calls the upgrades for its recording settings, filters, reach and salient animations,
 * so upgrading a timeline rebuilds its whole tree. Lists and arrays of nested objects are rebuilt
 * element by element in the same order, while plain arrays, lists of ints and AnimationCurve
 * objects are assigned directly rather than copied. Optional references are null-checked before
 * their Upgrade is called, and the rest are passed on as they are. The only values not taken from
 * the old object are PositionAnimation's axis convention and chirality and SalientPose's key type.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Old = Brilemex.Serialization.V28;

// ReSharper disable ArrangeObjectCreationWhenTypeEvident
// ReSharper disable ArrangeObjectCreationWhenTypeNotEvident

#pragma warning disable 618 // Type or member is obsolete

namespace Brilemex.Serialization.V29
{
    // ReSharper disable ArrangeObjectCreationWhenTypeEvident
    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        /// <summary>
        /// Maps each old position animation through PositionAnimation.Upgrade into a new array of
        /// the same length and order, so each one also receives the fixed axis convention and
        /// chirality set there; a null source makes Select throw ArgumentNullException.
        /// </summary>
        [NotNull]
        public static WorldPoseAnimation Upgrade(
            [NotNull] global::Brilemex.Serialization.V28.WorldPoseAnimation old) =>
            new()
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray()
            };
    }

    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public int Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Converted through Rational.Upgrade rather than assigned, unlike the plain numeric fields
        /// around it.
        /// </summary>
        public Rational FrameRate { get; set; }
        public int SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// Optional: Upgrade keeps null as null and upgrades only a preset that is present.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        /// <summary>
        /// Required: Upgrade passes it straight to ExtrinsicsMatrix.Upgrade with no null check.
        /// </summary>
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [CanBeNull] public MocapPoseAnimation Mocap { get; set; }
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        /// <summary>
        /// Copies the scalar fields unchanged and upgrades the frame rate, extrinsics and, when
        /// present, the calibration preset and mocap animation through their own Upgrade methods.
        /// Only the two optional members are null-checked, so a V28 video with a null extrinsics
        /// matrix hands null to ExtrinsicsMatrix.Upgrade.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] Old.VideoAnimation old) =>
            new()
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
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null
                    ? null
                    : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
    }

    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        /// <summary>
        /// Assigns the four arrays directly instead of cloning them, so the upgraded motion holds
        /// whatever array instances the V28 object returns, not copies made here.
        /// </summary>
        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] Old.EstimatedMotion old) =>
            new()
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
        /// Upgrades position and rotation separately; the position part also gains the fixed axis
        /// convention and chirality from PositionAnimation.Upgrade.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] Old.PoseAnimation old) =>
            new()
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
        /// Hands over the AnimationCurve objects themselves, which are Unity reference types, so
        /// the curves are shared with the old landmark rather than duplicated here.
        /// </summary>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] Old.LandmarkAnimation old) =>
            new()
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
        public AxisConvention System { get; set; }
        public Chirality Chirality { get; set; }

        /// <summary>
        /// Copies the three curves and sets System and Chirality to fixed values instead of reading
        /// them from the old object, so every position animation coming from V28 ends up as XYZ and
        /// Left.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] Old.PositionAnimation old) =>
            new()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                System = AxisConvention.XYZ,
                Chirality = Chirality.Left
            };
    }

    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        /// <summary>
        /// Copies all four component curves, W included, as the same AnimationCurve objects.
        /// </summary>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] Old.RotationAnimation old) =>
            new RotationAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
    }

    public sealed class Timeline
    {
        /// <summary>
        /// Upgrade builds this as a new list, so adding or removing tracks afterwards does not
        /// change the V28 timeline's list.
        /// </summary>
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// In and Out keep null when the old timeline holds null.
        /// </summary>
        public int? In { get; set; }
        public int? Out { get; set; }

        /// <summary>
        /// Starting point for upgrading a timeline: each track is upgraded in order, and each track
        /// in turn upgrades its clips, so this one call rebuilds the whole clip tree.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] Old.Timeline old) =>
            new()
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
    }

    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }
        public bool SamplingAudio { get; set; }
        public bool ReachTracksExpanded { get; set; }
        public bool SalientTracksExpanded { get; set; }

        /// <summary>
        /// Maps the clips into a new list in the same order and copies the name and the six flags
        /// unchanged.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] Old.Track old) =>
            new()
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientTracksExpanded = old.SalientTracksExpanded
            };
    }

    public sealed class Clip
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int CroppedStart { get; set; }
        public int CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }

        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }

        public int TakeReferenceId { get; set; }
        /// <summary>
        /// Optional: Upgrade keeps a null sample as null and upgrades only one that is present.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }

        public int? BrilemexId { get; set; }
        public int Begin { get; set; }
        /// <summary>
        /// Assigned directly in Upgrade, so unlike the animation and filter lists this is not a new
        /// list, and adding or removing ids also affects the list the V28 clip returned.
        /// </summary>
        [NotNull] public List<int> GroupIds { get; set; }

        public bool IsPose { get; set; }
        /// <summary>
        /// Assigned directly in Upgrade as well, so the array is shared with the old clip rather
        /// than copied.
        /// </summary>
        [NotNull] public float[] RestingFaceBlendShapes { get; set; }

        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull] public List<SalientAnimation> SalientAnimations { get; set; }

        public Vector3 RotationOffset { get; set; }
        public Vector3 PositionOffset { get; set; }

        /// <summary>
        /// Builds each filter and animation list anew, one upgraded element per old element in the
        /// same order, so an empty list stays an empty new list. Any of these old lists being null
        /// makes Select throw ArgumentNullException, while AnimationBundleSample is the only nested
        /// object checked for null first. The two offsets are Vector3 structs and copy by value.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] Old.Clip old) =>
            new()
            {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters = old.KeyframeReductionFilters
                    .Select(KeyframeReductionFilter.Upgrade).ToList(),
                LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters = old.RemoveFootSlidingFilters
                    .Select(RemoveFootSlidingFilter.Upgrade).ToList(),
                TakeReferenceId = old.TakeReferenceId,
                AnimationBundleSample = 
                    old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset
            };
    }

    public sealed class ReachAnimation
    {
        public ReachTarget Target { get; set; }
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }

        /// <summary>
        /// Casts the V28 target to the V29 enum by its underlying number, so the mapping depends on
        /// both enums giving each target the same value; a number with no matching member passes
        /// through as an undefined ReachTarget instead of failing.
        /// </summary>
        public static ReachAnimation Upgrade(Old.ReachAnimation old) =>
            new()
            {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
    }

    /// <summary>
    /// A value type: Upgrade returns a copy, and a list of these holds the values themselves.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        /// <summary>
        /// Copies the four bounds unchanged; no order between From, To and the transition bounds is
        /// checked here.
        /// </summary>
        public static IntervalWithTransition Upgrade(Old.IntervalWithTransition old) => new()
        {
            From = old.From,
            To = old.To,
            TransitionFrom = old.TransitionFrom,
            TransitionTo = old.TransitionTo,
        };
    }

    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }
        [NotNull] public List<SalientPose> Poses { get; set; }

        /// <summary>
        /// Converts Type by numeric cast as ReachAnimation.Upgrade does and upgrades each pose in
        /// order into a new list.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] Old.SalientAnimation old) => new()
        {
            Type = (SalientAnimationType) old.Type,
            Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
        };
    }

    public sealed class SalientPose
    {
        public KeyType Type { get; set; }
        public int Frame { get; set; }

        /// <summary>
        /// Type is not read from the old pose: every upgraded pose becomes a Breakdown key, and
        /// only Frame is carried over.
        /// </summary>
        public static SalientPose Upgrade([NotNull] Old.SalientPose old) => new()
        {
            Type = KeyType.Breakdown,
            Frame = old.Frame
        };
    }

    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade(
            [NotNull] Old.KeyframeReductionFilter old) => new()
            {
                ReductionAmount = old.ReductionAmount
            };
    }

    public sealed class LipSyncFilter
    {
        /// <summary>
        /// Has no settings, so Upgrade ignores old and returns a fresh filter; since Clip.Upgrade
        /// maps one to one, a clip keeps the same number of lip sync filters.
        /// </summary>
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] Old.LipSyncFilter old) => new();
    }

    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] Old.MedianFilter old) => new()
        {
            WindowSize = old.WindowSize
        };
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// BodyPart converts by numeric cast, so the two enums must give each part the same value;
        /// the four float settings copy unchanged.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] Old.OneEuroFilter old) => new()
        {
            BodyPart = (BodyPart) old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative
        };
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade(
            [NotNull] Old.RemoveFootSlidingFilter old) => new()
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }

    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuiltInPreset { get; set; }

        /// <summary>
        /// Upgrades the matrix and coefficients through their own Upgrade methods without null
        /// checks, and copies the size, name and built-in flag as they are.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade(
            [NotNull] Old.IntrinsicsCalibrationPreset old) => new()
            {
                IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuiltInPreset = old.IsBuiltInPreset
            };
    }

    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Upgrade assigns the old array directly, so the texture bytes are not duplicated during
        /// the upgrade.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }
        
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] Old.SerializableTexture2D old) => new()
        {
            Width = old.Width,
            Height = old.Height,
            Bytes = old.Bytes
        };
    }

    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }
        
        /// <summary>
        /// Texture2D is upgraded unconditionally, while a missing depth texture stays null;
        /// Position, Rotation and Scale are Unity structs and copy by value.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] Old.MeshFromTexture old) => new()
        {
            Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
            Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale,
            DepthFactor = old.DepthFactor
        };
    }

    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        
        /// <summary>
        /// Copies the active flag and the transform values; Vector3 and Quaternion are structs, so
        /// the new light holds its own copies.
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] Old.SerializableDirectionalLight old) => new()
        {
            Active = old.Active,
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale
        };
    }
}

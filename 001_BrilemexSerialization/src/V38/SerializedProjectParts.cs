/*
 * Defines the V38 forms of a project's media, animation, timeline and scene parts, each with a
 * static Upgrade that builds it from its V37 counterpart. Upgrades chain downward: Timeline
 * upgrades its Tracks, each Track its Clips, each Clip its reach and salient animations, and
 * VideoAnimation, MeshFromTexture and IntrinsicsCalibrationPreset call the Upgrade of their own
 * parts. Enum values cross versions by explicit numeric cast, and optional parts are upgraded only
 * when non-null. Arrays, curves and some lists are assigned by reference. The one change of
 * representation is FrameRate, which turns a numerator and denominator into a single decimal rate.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
    public sealed class VideoAnimation
    {
        [NotNull]
        public string Path { get; set; }
        public int Duration { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        [NotNull]
        public FrameRate FrameRate { get; set; }


        /// <summary>
        /// A positive value means that the video starts after the
        /// other media. A negative value means that the video starts before
        /// the other media
        /// </summary>
        public int SyncOffset { get; set; }

        /// <returns>True if the user has muted the associated video</returns>
        public bool Muted { get; set; }

        public int ResolutionIndex { get; set; }

        /// <returns>The intrinsics calibration preset, if any</returns>
        [CanBeNull]
        public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        /// <returns>The extrincsics data</returns>
        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        /// <returns>The status of the camera calibration</returns>
        public VideoCalibrationStatus CalibrationStatus { get; set; }

        /// <returns>The mocap data, if any</returns>
        [CanBeNull]
        public BodyPoses Mocap { get; set; }

        public VideoTransformation Transformation { get; set; }
        
        /// <summary>
        /// The two optional parts, IntrinsicsCalibrationPreset and Mocap, stay null when absent and
        /// are upgraded otherwise. ExtrinsicsMatrix has no such guard and is always passed to its
        /// Upgrade. Transformation and CalibrationStatus are carried by numeric cast, so the V38
        /// enums must keep the V37 numbers for the same meaning. The frame rate changes form here,
        /// from the old Rational to a FrameRate that holds one decimal.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] global::Brilemex.Serialization.V37.VideoAnimation old) => new VideoAnimation()
        {
            Path = old.Path,
            Duration = old.Duration,
            Width = old.Width,
            Height = old.Height,
            FrameRate = FrameRate.Upgrade(old.FrameRate),
            SyncOffset = old.SyncOffset,
            Muted = old.Muted,
            ResolutionIndex = old.ResolutionIndex,
            IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
            ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
            Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
            Transformation = (VideoTransformation)old.Transformation,
            CalibrationStatus = (VideoCalibrationStatus)old.CalibrationStatus
        };
    }

    public sealed class PoseAnimation        
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }
        
        /// <summary>
        /// Builds new wrappers for both position and rotation, though the curves inside them remain
        /// shared with V37.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade(
            [NotNull] global::Brilemex.Serialization.V37.PoseAnimation old) =>
            new PoseAnimation()
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
    }

    public sealed class PositionAnimation
    {
        [NotNull] public UnityEngine.AnimationCurve X { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Z { get; set; }
        public PositionUnit Unit { get; set; }
        public CoordinateSystem System { get; set; }

        /// <summary>
        /// The three AnimationCurve objects are the V37 instances themselves, since AnimationCurve
        /// is a class, so editing keys on one version's curve changes the other. Unit and System
        /// are converted by numeric cast.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] global::Brilemex.Serialization.V37.PositionAnimation old) => new PositionAnimation()
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Unit = (PositionUnit)old.Unit,
            System = (CoordinateSystem)old.System
        };
    }

    public sealed class RotationAnimation
    {
        [NotNull] public UnityEngine.AnimationCurve X { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Z { get; set; }
        [NotNull] public UnityEngine.AnimationCurve W { get; set; }
        
        /// <summary>
        /// Reuses the same four curve instances, just as PositionAnimation does.
        /// </summary>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] global::Brilemex.Serialization.V37.RotationAnimation old) => new RotationAnimation()
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W
        };
    }

    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        [NotNull] public List<Annotation> Annotations { get; set; }
        public float CurrentTime { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }

        /// <summary>
        /// Tracks and Annotations are rebuilt as new lists in their old order, each element through
        /// its own Upgrade. CurrentTime and the optional In and Out frames are copied, with null
        /// kept as null.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] global::Brilemex.Serialization.V37.Timeline old) => new Timeline()
        {
            Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
            Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out
        };
    }

    public sealed class Annotation
    {
        public int Frame { get; set; }
        [NotNull] public string Message { get; set; }
        [NotNull] public UnityEngine.Vector2[][] Lines { get; set; }

        /// <summary>
        /// Lines is a jagged array of 2D points. The outer array and every inner array are the same
        /// instances as in V37, so only the Annotation object itself is new.
        /// </summary>
        [NotNull]
        public static Annotation Upgrade([NotNull] global::Brilemex.Serialization.V37.Annotation old) => new Annotation()
        {
            Frame = old.Frame,
            Message = old.Message,
            Lines = old.Lines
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
        /// Clips are upgraded one by one into a new list in their old order, and the six flags are
        /// copied unchanged.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] global::Brilemex.Serialization.V37.Track old) => new Track()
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
        [NotNull]
        public string Name { get; set; }

        /// Frames at the beginning of the clip containing
        /// no animation values, and so would be skipped over
        /// in playback.We add this offset when displaying and
        /// evaluating stuff on a clip.
        public int CroppedStart { get; set; }

        /// Frames at the end of the clip containing no 
        /// animation values.
        public int CroppedEnd { get; set; }

        // Snapshot of recording animation settings when recorded
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        public int TakeReferenceId { get; set; }

        public int? BrilemexId { get; set; }

        public int Begin { get; set; }

        [NotNull]
        public List<int> GroupIds { get; set; }

        public bool IsPose { get; set; }

        [NotNull]
        public float[] RestingFaceBlendShapes { get; set; }

        [NotNull]
        public List<ReachAnimation> ReachAnimations { get; set; }

        [NotNull]
        public List<SalientAnimation> SalientAnimations { get; set; }

        public UnityEngine.Vector3 RotationOffset { get; set; }

        public UnityEngine.Vector3 PositionOffset { get; set; }
        
        /// <summary>
        /// Mixes deep and shallow copies. RecordingSettings goes through its own Upgrade, and
        /// ReachAnimations and SalientAnimations are rebuilt as new lists. GroupIds and
        /// RestingFaceBlendShapes are the V37 list and array themselves, so adding a group id to
        /// the V38 clip also shows in the V37 clip. RotationOffset and PositionOffset are Vector3
        /// structs and are copied by value.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] global::Brilemex.Serialization.V37.Clip old) => new Clip()
        {
            Id = old.Id,
            Name = old.Name,
            CroppedStart = old.CroppedStart,
            CroppedEnd = old.CroppedEnd,
            RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
            TakeReferenceId = old.TakeReferenceId,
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
        /// Target is cast by number. Because each IntervalWithTransition is a struct, the new list
        /// holds independent copies rather than shared objects.
        /// </summary>
        [NotNull]
        public static ReachAnimation Upgrade([NotNull] global::Brilemex.Serialization.V37.ReachAnimation old) => new ReachAnimation()
        {
            Target = (ReachTarget)old.Target,
            Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
        };
    }
    
    /// <summary>
    /// A value type, so Upgrade receives the V37 interval as a copy and null cannot arise. The four
    /// float bounds pass through unchanged.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }
        public static IntervalWithTransition Upgrade(global::Brilemex.Serialization.V37.IntervalWithTransition old) => new IntervalWithTransition()
        {
            From = old.From,
            To = old.To,
            TransitionFrom = old.TransitionFrom,
            TransitionTo = old.TransitionTo
        };
    }

    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }
        [NotNull] public List<SalientPose> Poses { get; set; }

        /// <summary>
        /// Type is cast by number, and each pose is upgraded into a new list in its original order.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] global::Brilemex.Serialization.V37.SalientAnimation old) => new SalientAnimation()
        {
            Type = (SalientAnimationType)old.Type,
            Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
        };
    }

    public sealed class SalientPose
    {
        public KeyType Type { get; set; }
        public int Frame { get; set; }
        
        /// <summary>
        /// The key type keeps its numeric value across versions, and Frame is copied unchanged.
        /// </summary>
        public static SalientPose Upgrade([NotNull] global::Brilemex.Serialization.V37.SalientPose old) => new SalientPose()
        {
            Type = (KeyType)old.Type,
            Frame = old.Frame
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
        /// Both the intrinsic matrix and the distortion coefficients go through their own Upgrade.
        /// VideoAnimation.Upgrade calls this only when a preset exists, so old is non-null on that
        /// path.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] global::Brilemex.Serialization.V37.IntrinsicsCalibrationPreset old) => new IntrinsicsCalibrationPreset()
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
        [NotNull] public byte[] Bytes { get; set; }
        
        /// <summary>
        /// Bytes is the same array instance as in V37. The image data is therefore not duplicated
        /// during the upgrade, and changing a byte through either object is seen by both.
        /// </summary>
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] global::Brilemex.Serialization.V37.SerializableTexture2D old) => new SerializableTexture2D()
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
        public UnityEngine.Vector3 Position { get; set; }
        public UnityEngine.Quaternion Rotation { get; set; }
        public UnityEngine.Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }

        /// <summary>
        /// Texture2D is always upgraded, while Texture2DDepth stays null when V37 had none.
        /// Position, Rotation and Scale are Unity value types and are copied by value.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] global::Brilemex.Serialization.V37.MeshFromTexture old) => new MeshFromTexture()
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
        public UnityEngine.Vector3 Position { get; set; }
        public UnityEngine.Quaternion Rotation { get; set; }
        public UnityEngine.Vector3 Scale { get; set; }

        /// <summary>
        /// Copies the Active flag and the three transform values unchanged.
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] global::Brilemex.Serialization.V37.SerializableDirectionalLight old) => new SerializableDirectionalLight()
        {
            Active = old.Active,
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale
        };
    }

    public sealed class FrameRate
    {
        public decimal Rate { get; set; }
        
        /// <summary>
        /// Turns the old rational into one decimal by dividing numerator by denominator in decimal
        /// arithmetic. For example, 24/1 gives exactly 24, and 30000/1001 gives about 29.97003,
        /// rounded to decimal's precision. A zero denominator throws DivideByZeroException.
        /// </summary>
        [NotNull]
        public static FrameRate Upgrade(global::Brilemex.Serialization.V37.Rational old) => new FrameRate()
        {
            Rate = (decimal) old.Numerator / (decimal) old.Denominator
        };
    }
}

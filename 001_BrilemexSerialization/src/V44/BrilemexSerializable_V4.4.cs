/*
 * Defines the V4.4 shapes of a serialized animation project and upgrades each one from its V4.3
 * counterpart. Each Upgrade builds a new object and fills it from the old one: scalar values are
 * copied, enums are cast by their numeric value, and nested objects go through their own Upgrade.
 * Upgrades call down the tree, for example Timeline to Track to Clip to ReachAnimation and
 * SalientAnimation to SalientPose to EditedPose. Lists are rebuilt with Select and ToList, but
 * arrays, curves and some collections are assigned directly, so the new object refers to the same
 * instances as the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V44
{
    /// <summary>
    /// Groups the facial capture of a clip: blend shape curves, camera and head poses, and one
    /// rotation per eye.
    /// </summary>
    public sealed class FaceAnimation
    {
        /// <summary>
        /// Keyed by blend shape; the upgrade builds a new dictionary but reuses each AnimationCurve
        /// instance from V4.3.
        /// </summary>
        [NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FaceAnimation Upgrade([NotNull] V43.FaceAnimation old)
        {
            // ToDictionary casts each V4.3 key to FaceBlendShape by its numeric value, so key 3
            // stays 3; it throws if two keys end up the same. The two poses and two eyes are
            // upgraded independently, so their order here does not matter.
            return new FaceAnimation
            {
                BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape)k.Key, k => k.Value),
                HeadPose = PoseAnimation.Upgrade(old.HeadPose),
                CameraPose = PoseAnimation.Upgrade(old.CameraPose),
                LeftEye = RotationAnimation.Upgrade(old.LeftEye),
                RightEye = RotationAnimation.Upgrade(old.RightEye)
            };
        }
    }

    /// <summary>
    /// The AudioClip is a Unity object reference and is carried over unchanged, not reloaded or
    /// copied.
    /// </summary>
    public sealed class AudioClipAnimation
    {
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V43.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                AudioClip = old.AudioClip
            };
        }
    }

    /// <summary>
    /// Blend shape curves only, with the same key cast and curve reuse as in FaceAnimation.
    /// </summary>
    public sealed class LipSyncAnimation
    {
        [NotNull] public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V43.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape)k.Key, k => k.Value)
            };
        }
    }

    /// <summary>
    /// Describes a reference video with its camera calibration, optional motion capture and
    /// playback settings.
    /// </summary>
    public sealed class VideoAnimation
    {
        public VideoCalibrationStatus CalibrationStatus { get; set; }
        public int Duration { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [NotNull] public FrameRate FrameRate { get; set; }
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
        /// <summary>
        /// The only nullable member here; Upgrade keeps null as null instead of calling
        /// BodyPoses.Upgrade.
        /// </summary>
        [CanBeNull] public BodyPoses Mocap { get; set; }
        public bool Muted { get; set; }
        public int OriginalHeight { get; set; }
        public int OriginalWidth { get; set; }
        [NotNull] public string Path { get; set; }
        public int ResolutionIndex { get; set; }
        public int SyncOffset { get; set; }
        public VideoTransformation Transformation { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V43.VideoAnimation old)
        {
            // Transformation and CalibrationStatus are cast by numeric value, so the V4.4 enums
            // must keep the V4.3 numbering for the meaning to survive.
            return new VideoAnimation
            {
                Path = old.Path,
                Duration = old.Duration,
                OriginalWidth = old.OriginalWidth,
                OriginalHeight = old.OriginalHeight,
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
                Transformation = (VideoTransformation)old.Transformation,
                CalibrationStatus = (VideoCalibrationStatus)old.CalibrationStatus
            };
        }
    }

    /// <summary>
    /// Pairs a position animation with a rotation animation; both are upgraded separately and
    /// neither may be null.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V43.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    /// <summary>
    /// Holds three per-axis curves together with the unit and coordinate system needed to read
    /// them.
    /// </summary>
    public sealed class PositionAnimation
    {
        public CoordinateSystem System { get; set; }
        public PositionUnit Unit { get; set; }
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V43.PositionAnimation old)
        {
            // The curves are reused as they are; only Unit and System are cast, by numeric value,
            // to the V4.4 enums.
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Unit = (PositionUnit)old.Unit,
                System = (CoordinateSystem)old.System
            };
        }
    }

    /// <summary>
    /// Stores a rotation as four curves, one per component in X, Y, Z, W order, so sampling all
    /// four at the same time gives a single value.
    /// </summary>
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve W { get; set; }
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V43.RotationAnimation old)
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

    /// <summary>
    /// Root of the editable sequence: tracks, annotations, the playhead and an optional in/out
    /// range.
    /// </summary>
    public sealed class Timeline
    {
        [NotNull] public List<Annotation> Annotations { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// In and Out are nullable; null stays null through Upgrade, so an unset range remains
        /// unset.
        /// </summary>
        public int? In { get; set; }
        public int? Out { get; set; }
        [NotNull] public List<Track> Tracks { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V43.Timeline old)
        {
            // Select followed by ToList keeps tracks and annotations in their V4.3 order, and an
            // empty list stays empty.
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }

    /// <summary>
    /// A message attached to one frame, with optional drawn strokes.
    /// </summary>
    public sealed class Annotation
    {
        public int Frame { get; set; }
        /// <summary>
        /// Each inner array is one polyline of points. Upgrade assigns the outer array directly, so
        /// both versions share the same arrays.
        /// </summary>
        [NotNull] public Vector2[][] Lines { get; set; }
        [NotNull] public string Message { get; set; }

        [NotNull]
        public static Annotation Upgrade([NotNull] V43.Annotation old)
        {
            return new Annotation
            {
                Frame = old.Frame,
                Message = old.Message,
                Lines = old.Lines
            };
        }
    }

    /// <summary>
    /// One track of clips plus its UI state: locked, visible, sampling flags and which salient
    /// sections are expanded.
    /// </summary>
    public sealed class Track
    {
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Locked { get; set; }
        [NotNull] public string Name { get; set; }
        public bool ReachTracksExpanded { get; set; }
        public bool SalientBodyExpanded { get; set; }
        public bool SalientFaceExpanded { get; set; }
        public bool SalientLeftHandExpanded { get; set; }
        public bool SalientRightHandExpanded { get; set; }
        public bool Sampling { get; set; }
        public bool SamplingAudio { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V43.Track old)
        {
            // Clips are upgraded one by one in their original order; all the flags are copied
            // without change.
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientBodyExpanded = old.SalientBodyExpanded,
                SalientFaceExpanded = old.SalientFaceExpanded,
                SalientLeftHandExpanded = old.SalientLeftHandExpanded,
                SalientRightHandExpanded = old.SalientRightHandExpanded
            };
        }
    }

    /// <summary>
    /// A rotation given as three angles, with the order, coordinate system and unit needed to read
    /// them. This type has no Upgrade of its own.
    /// </summary>
    public sealed class EulerRotation
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public RotationOrder Order { get; set; }
        public CoordinateSystem System { get; set; }
        public RotationUnit Unit { get; set; }
    }
    /// <summary>
    /// Maps Unity humanoid bones to a per-bone Euler rotation offset.
    /// </summary>
    public sealed class AvatarPoseOffset
    {
        [NotNull] public Dictionary<HumanBodyBones, EulerRotation> Rotations { get; set; }
    }

    /// <summary>
    /// One take placed on a track: frame placement and cropping, linked ids, recording settings,
    /// reach and salient animations, resting face weights and offsets.
    /// </summary>
    public sealed class Clip
    {
        public int Begin { get; set; }
        public int CroppedEnd { get; set; }
        public int CroppedStart { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        public int Id { get; set; }
        public bool IsPose { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public string Name { get; set; }
        public Vector3 PositionOffset { get; set; }
        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public float[] RestingFaceBlendShapes { get; set; }
        public Vector3 RotationOffset { get; set; }
        [NotNull] public SalientAnimation SalientBody { get; set; }
        [NotNull] public SalientAnimation SalientFace { get; set; }
        [NotNull] public SalientAnimation SalientLeftFingers { get; set; }
        [NotNull] public SalientAnimation SalientRightFingers { get; set; }
        /// <summary>
        /// Keyed by int; Upgrade always starts this empty because nothing is read from V4.3 for it.
        /// </summary>
        [NotNull] public Dictionary<int, AvatarPoseOffset> AvatarPoseOffsets { get; set; }
        public int TakeReferenceId { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V43.Clip old)
        {
            // GroupIds and RestingFaceBlendShapes are assigned directly, so they are shared with
            // V4.3. ReachAnimations becomes a new list in the same order. The four salient
            // animations are each upgraded from their matching V4.3 field. Vector3 offsets are
            // structs and are copied by value.
            return new Clip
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
                SalientBody = SalientAnimation.Upgrade(old.SalientBody),
                SalientFace = SalientAnimation.Upgrade(old.SalientFace),
                SalientLeftFingers = SalientAnimation.Upgrade(old.SalientLeftFingers),
                SalientRightFingers = SalientAnimation.Upgrade(old.SalientRightFingers),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset,
                AvatarPoseOffsets = new Dictionary<int, AvatarPoseOffset>()
            };
        }

        /// <summary>
        /// Finds the V4.3 salient animation for one region in a list of them, making an empty one
        /// if it is missing, so the result is never null for a non-null list.
        /// </summary>
        private static SalientAnimation UpgradeSalientAnimation
        (
            IReadOnlyList<V43.SalientAnimation> animations,
            V43.SalientRegion region
        )
        {
            // If several entries have the same region, only the first one is used.
            var animation = animations.FirstOrDefault(a => a.Type == region);
            if (animation == null)
                animation = new V43.SalientAnimation {Poses = new List<V43.SalientPose>(), Type = region};

            return SalientAnimation.Upgrade(animation);
        }
    }

    /// <summary>
    /// A reach target and the time intervals, with transitions, during which it applies.
    /// </summary>
    public sealed class ReachAnimation
    {
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }
        public ReachTarget Target { get; set; }

        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V43.ReachAnimation old)
        {
            // Target is cast by numeric value; intervals keep their order.
            return new ReachAnimation
            {
                Target = (ReachTarget)old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
        }
    }

    /// <summary>
    /// A struct, so Upgrade takes and returns copies. From and To bound the interval and
    /// TransitionFrom and TransitionTo bound its blend; Upgrade copies all four without checking
    /// their order.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V43.IntervalWithTransition old)
        {
            return new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
        }
    }

    /// <summary>
    /// The key poses for one salient region. Type is cast by numeric value and the poses are
    /// upgraded in order.
    /// </summary>
    public sealed class SalientAnimation
    {
        [NotNull] public List<SalientPose> Poses { get; set; }
        public SalientRegion Type { get; set; }

        public static SalientAnimation Upgrade([NotNull] V43.SalientAnimation old)
        {
            return new SalientAnimation
            {
                Type = (SalientRegion)old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
        }
    }

    /// <summary>
    /// One key at a frame. EditedPose stays null when the key has no manual edit.
    /// </summary>
    public sealed class SalientPose
    {
        [CanBeNull] public EditedPose EditedPose { get; set; }
        public int Frame { get; set; }
        public KeyType Type { get; set; }

        public static SalientPose Upgrade([NotNull] V43.SalientPose old)
        {
            // Type is cast to KeyType by numeric value, and EditedPose is upgraded only if it is
            // not null.
            return new SalientPose
            {
                Type = (KeyType)old.Type,
                Frame = old.Frame,
                EditedPose = old.EditedPose == null ? null : EditedPose.Upgrade(old.EditedPose)
            };
        }
    }

    /// <summary>
    /// A manually edited pose: the full humanoid body pose plus poses for the IK goals.
    /// </summary>
    public sealed class EditedPose
    {
        public HumanPose BodyPose { get; set; }
        [NotNull] public Dictionary<AvatarIKGoal, Pose> EffectorPoses { get; set; }

        public static EditedPose Upgrade([NotNull] V43.EditedPose old)
        {
            // HumanPose is a struct, so it is copied. EffectorPoses is assigned directly, so this
            // dictionary is shared with the V4.3 object.
            return new EditedPose
            {
                BodyPose = old.BodyPose,
                EffectorPoses = old.EffectorPoses
            };
        }
    }

    /// <summary>
    /// Holds three radial (K) and two tangential (P) lens distortion terms. Upgrade copies all
    /// five.
    /// </summary>
    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double K3 { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }

        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] V43.DistortionCoefficients old)
        {
            return new DistortionCoefficients
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3
            };
        }
    }

    /// <summary>
    /// A 3x4 camera intrinsic matrix stored by row and column.
    /// </summary>
    public sealed class IntrinsicMatrix
    {
        public double M00 { get; set; }
        public double M01 { get; set; }
        public double M02 { get; set; }
        public double M03 { get; set; }
        public double M10 { get; set; }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M13 { get; set; }
        public double M20 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double M23 { get; set; }

        /// <summary>
        /// Builds a default V4.3 matrix from the frame size. Both focal terms are 0.6 times the
        /// width, and the principal point is the image centre. For 1920x1080 this gives M00 = M11 =
        /// 1152, M02 = 960, M12 = 540 and M22 = 1, with zeros elsewhere. The height only affects
        /// M12.
        /// </summary>
        public static V43.IntrinsicMatrix From(int width, int height)
        {
            return new V43.IntrinsicMatrix
            {
                M00 = width * 0.6,
                M01 = 0.0,
                M02 = width / 2.0,
                M03 = 0.0,
                M10 = 0.0,
                M11 = width * 0.6,
                M12 = height / 2.0,
                M13 = 0.0,
                M20 = 0.0,
                M21 = 0.0,
                M22 = 1.0,
                M23 = 0.0
            };
        }

        /// <summary>
        /// Copies all twelve entries unchanged.
        /// </summary>
        [NotNull]
        public static IntrinsicMatrix Upgrade([NotNull] V43.IntrinsicMatrix old)
        {
            return new IntrinsicMatrix
            {
                M00 = old.M00,
                M01 = old.M01,
                M02 = old.M02,
                M03 = old.M03,
                M10 = old.M10,
                M11 = old.M11,
                M12 = old.M12,
                M13 = old.M13,
                M20 = old.M20,
                M21 = old.M21,
                M22 = old.M22,
                M23 = old.M23
            };
        }
    }

    /// <summary>
    /// A 4x4 camera extrinsic matrix; Upgrade copies all sixteen entries unchanged.
    /// </summary>
    public sealed class ExtrinsicsMatrix
    {
        public double M00 { get; set; }
        public double M01 { get; set; }
        public double M02 { get; set; }
        public double M03 { get; set; }
        public double M10 { get; set; }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M13 { get; set; }
        public double M20 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double M23 { get; set; }
        public double M30 { get; set; }
        public double M31 { get; set; }
        public double M32 { get; set; }
        public double M33 { get; set; }

        [NotNull]
        public static ExtrinsicsMatrix Upgrade([NotNull] V43.ExtrinsicsMatrix old)
        {
            return new ExtrinsicsMatrix
            {
                M00 = old.M00,
                M01 = old.M01,
                M02 = old.M02,
                M03 = old.M03,
                M10 = old.M10,
                M11 = old.M11,
                M12 = old.M12,
                M13 = old.M13,
                M20 = old.M20,
                M21 = old.M21,
                M22 = old.M22,
                M23 = old.M23,
                M30 = old.M30,
                M31 = old.M31,
                M32 = old.M32,
                M33 = old.M33
            };
        }
    }

    /// <summary>
    /// Texture data as raw bytes with its size. Width and Height are copied, and the byte array is
    /// shared with V4.3.
    /// </summary>
    public sealed class SerializableTexture2D
    {
        [NotNull] public byte[] Bytes { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V43.SerializableTexture2D old)
        {
            return new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }

    /// <summary>
    /// A mesh built from a texture, with an optional depth texture, a transform and a depth scale.
    /// </summary>
    public sealed class MeshFromTexture
    {
        public float DepthFactor { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V43.MeshFromTexture old)
        {
            // The depth texture is upgraded only when present. Position, rotation and scale are
            // structs and are copied by value.
            return new MeshFromTexture
            {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor
            };
        }
    }

    /// <summary>
    /// Active state and transform of a directional light. Upgrade copies all four values.
    /// </summary>
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V43.SerializableDirectionalLight old)
        {
            return new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
        }
    }

    /// <summary>
    /// Rate is a decimal, so fractional rates are stored exactly in base ten.
    /// </summary>
    public sealed class FrameRate
    {
        public decimal Rate { get; set; }

        /// <summary>
        /// Reads old.Rate directly, so a null argument throws NullReferenceException.
        /// </summary>
        [NotNull]
        public static FrameRate Upgrade(V43.FrameRate old)
        {
            return new FrameRate {Rate = old.Rate};
        }
    }
}

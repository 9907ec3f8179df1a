using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using V39 = Brilemex.Serialization.V39;
using V40 = Brilemex.Serialization.V40;

namespace Brilemex.Serialization.V41
{
    /// <summary>
    /// Lip sync animations associated to a <see cref="VideoAnimation"/>.
    /// </summary>
    public sealed class LipSyncAnimation
    {
        /// <summary>
        /// Curves that drive each Apple face blend shape.
        /// </summary>
        [NotNull]
        public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

        /// <summary>
        /// The old dictionary keys are cast one by one to the new FaceBlendShape enum, which keeps
        /// their numeric values. The cast does not check that a value is a defined member. Two old
        /// keys with the same number would collide, and ToDictionary would then throw on the
        /// duplicate key. The curve objects are carried over by reference and are not cloned.
        /// </summary>
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V40.LipSyncAnimation old) => new LipSyncAnimation
        {
            BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape)k.Key, k => k.Value),
        };
    }

    /// <summary>
    /// <para>
    /// A video that is playing behind the Brilemex with optional camera data for camera matching.
    /// </para>
    ///
    /// <para>
    /// The intrinsics of the camera are stored in <see cref="IntrinsicsCalibrationPreset"/>.
    /// </para>
    /// </summary>
    public sealed class VideoAnimation
    {
        /// <summary>
        /// <para>Whether or not the motion capture solving and extrinsic matrix were calibrated and verified by a user.</para>
        /// <para>Used only if <see cref="Mocap"/> is not null.</para>
        /// </summary>
        public VideoCalibrationStatus CalibrationStatus { get; set; }

        /// <summary>
        /// Amount of frames in one playback cycle of the video, potentially cropped from the beginning and end.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// <para>
        /// Rotation and translation of the camera with respect to the world and mocap system.
        /// Used to attach the camera to the mocap solve.
        /// </para>
        /// <para>
        /// Used only if <see cref="Mocap"/> is not null.
        /// </para>
        /// </summary>
        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        /// <summary>
        /// Cycles per second of the video.
        /// </summary>
        [NotNull]
        public FrameRate FrameRate { get; set; }

        /// <summary>
        /// Pixel height of the video.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// <para>
        /// Camera preset which contains the world space camera's field of view and lens center.
        /// </para>
        /// <para>
        /// Used only if <see cref="Mocap"/> is not null.
        /// </para>
        /// </summary>
        [CanBeNull]
        public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        /// <summary>
        /// Optional motion capture solve to attach the camera to.
        /// </summary>
        [CanBeNull]
        public BodyPoses Mocap { get; set; }

        /// <summary>
        /// Whether or not the video is muted.
        /// </summary>
        public bool Muted { get; set; }

        /// <summary>
        /// Path to the video file.
        /// </summary>
        [NotNull]
        public string Path { get; set; }

        /// <summary>
        /// <para>Applies a scalar to all height and with values of the clip.</para>
        ///
        /// <para>This allows video aspect ratio to be altered without obscuring the calibration slate.</para>
        /// </summary>
        public int ResolutionIndex { get; set; }

        /// <summary>
        /// Alignment of the start time relative to the start time of the clip.
        /// </summary>
        public int SyncOffset { get; set; }

        /// <summary>
        /// Flips and rotates the video during playback so that it appears upright.
        /// </summary>
        public VideoTransformation Transformation { get; set; }

        /// <summary>
        /// Pixel width of the video.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Copies the video settings field by field. The optional preset and the mocap solve stay
        /// null when they were null in the old data, since calling their Upgrade on null would
        /// throw. The extrinsics matrix is upgraded unconditionally, which means the old value must
        /// not be null. Both enums are converted by numeric cast, not by name.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V40.VideoAnimation old) => new VideoAnimation
        {
            Path = old.Path,
            Duration = old.Duration,
            Width = old.Width,
            Height = old.Height,
            FrameRate = FrameRate.Upgrade(old.FrameRate),
            SyncOffset = old.SyncOffset,
            Muted = old.Muted,
            ResolutionIndex = old.ResolutionIndex,
            IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null
                ? null
                : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
            ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
            Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
            Transformation = (VideoTransformation)old.Transformation,
            CalibrationStatus = (VideoCalibrationStatus)old.CalibrationStatus,
        };
    }

    /// <summary>
    /// A single keyframed pose transform of a <see cref="Take"/>.
    /// </summary>
    public sealed class PoseAnimation
    {
        /// <summary>
        /// A set of 3 animation-curves that define the XYZ translation of a <see cref="Take"/> element at time
        /// <see cref="AnimationCurve.Evaluate"/>.
        /// </summary>
        [NotNull]
        public PositionAnimation Position { get; set; }

        /// <summary>
        /// A set of 4 animation-curves that define the XYZW Quaternion rotation of a <see cref="Take"/> element at
        /// time <see cref="AnimationCurve.Evaluate"/>.
        /// </summary>
        [NotNull]
        public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Position and rotation are upgraded on their own, so each old sub-object must be
        /// non-null.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V40.PoseAnimation old) => new PoseAnimation
        {
            Position = PositionAnimation.Upgrade(old.Position),
            Rotation = RotationAnimation.Upgrade(old.Rotation),
        };
    }

    /// <summary>
    /// A position keyframe of a <see cref="Take"/>.
    /// </summary>
    public sealed class PositionAnimation
    {
        /// <summary>
        /// Coordinate-system of the source motion-capture data.
        /// </summary>
        public CoordinateSystem System { get; set; }

        /// <summary>
        /// Unit scale of the source motion-capture data
        /// </summary>
        public PositionUnit Unit { get; set; }

        /// <summary>
        /// X axis translation
        /// </summary>
        [NotNull]
        public AnimationCurve X { get; set; }

        /// <summary>
        /// Y axis translation
        /// </summary>
        [NotNull]
        public AnimationCurve Y { get; set; }

        /// <summary>
        /// Z axis translation
        /// </summary>
        [NotNull]
        public AnimationCurve Z { get; set; }

        /// <summary>
        /// The curves pass through by reference, so the old and new objects share the same curve
        /// instances. Unit and coordinate system are cast by number. Reordering the members of
        /// either enum would silently change what old files mean.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V40.PositionAnimation old) => new PositionAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Unit = (PositionUnit)old.Unit,
            System = (CoordinateSystem)old.System,
        };
    }

    /// <summary>
    /// A rotation keyframe of a <see cref="Take"/>.
    /// </summary>
    public sealed class RotationAnimation
    {
        /// <summary>
        /// Scalar rotation
        /// </summary>
        [NotNull]
        public AnimationCurve W { get; set; }

        /// <summary>
        /// X Euler axis rotation in Unity based coordinates
        /// </summary>
        [NotNull]
        public AnimationCurve X { get; set; }

        /// <summary>
        /// Y Euler axis rotation in Unity based coordinates
        /// </summary>
        [NotNull]
        public AnimationCurve Y { get; set; }

        /// <summary>
        /// Z Euler axis rotation in Unity based coordinates
        /// </summary>
        [NotNull]
        public AnimationCurve Z { get; set; }

        /// <summary>
        /// All four quaternion component curves are copied as references and are not converted.
        /// Their order and meaning are the same as in the old format.
        /// </summary>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V40.RotationAnimation old) => new RotationAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W,
        };
    }

    /// <summary>
    /// A snapshot of the project timeline.
    /// </summary>
    public sealed class Timeline
    {
        /// <summary>
        /// Annotation drawings.
        /// </summary>
        [NotNull]
        public List<Annotation> Annotations { get; set; }

        /// <summary>
        /// Seconds since start of project.
        /// </summary>
        public float CurrentTime { get; set; }

        /// <summary>
        /// Cycle to start exporting at, in frames.
        /// </summary>
        public int? In { get; set; }

        /// <summary>
        /// Cycle to stop exporting at, in frames.
        /// </summary>
        public int? Out { get; set; }

        /// <summary>
        /// A stack of animation tracks, from first to last.
        /// </summary>
        [NotNull]
        public List<Track> Tracks { get; set; }

        /// <summary>
        /// Tracks and annotations keep their original list order, and the stacking order depends on
        /// it. A null In or Out stays null rather than becoming zero.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] V40.Timeline old) => new Timeline
        {
            Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
            Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out,
        };
    }

    /// <summary>
    /// An drawing that is attached to a <see cref="Track"/> and persists for one frame.
    /// </summary>
    public sealed class Annotation
    {
        /// <summary>
        /// Frame to begin drawing on.
        /// </summary>
        public int Frame { get; set; }

        /// <summary>
        /// To render on first frame on or after <see cref="Frame"/>.
        /// </summary>
        [NotNull]
        public Vector2[][] Lines { get; set; }

        /// <summary>
        /// To be displayed over the viewport.
        /// </summary>
        [NotNull]
        public string Message { get; set; }

        /// <summary>
        /// The Lines jagged array is shared with the old object, not copied. Changing a point in
        /// one object changes it in the other.
        /// </summary>
        [NotNull]
        public static Annotation Upgrade([NotNull] V40.Annotation old) => new Annotation
        {
            Frame = old.Frame,
            Message = old.Message,
            Lines = old.Lines,
        };
    }

    /// <summary>
    /// A collection of animation <see cref="Clip"/>s, evaluated at the same playback time.
    /// </summary>
    public sealed class Track
    {
        /// <summary>
        /// Ordered collection of animation data.
        /// </summary>
        [NotNull]
        public List<Clip> Clips { get; set; }

        /// <summary>
        /// Whether the track can be edited.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// Track title.
        /// </summary>
        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// Expanded in the reach target dropdown in the Unity editor.
        /// </summary>
        public bool ReachTracksExpanded { get; set; }

        /// <summary>
        /// Expanded in the body salient poses dropdown in the Unity editor.
        /// </summary>
        public bool SalientBodyExpanded { get; set; }

        /// <summary>
        /// Expanded in the face salient poses dropdown in the Unity editor.
        /// </summary>
        public bool SalientFaceExpanded { get; set; }

        /// <summary>
        /// Expanded in the left hand salient poses dropdown in the Unity editor.
        /// </summary>
        public bool SalientLeftHandExpanded { get; set; }

        /// <summary>
        /// Expanded in the right hand salient poses dropdown in the Unity editor.
        /// </summary>
        public bool SalientRightHandExpanded { get; set; }

        /// <summary>
        /// Whether the track's pose transformation should be clamped between upper and lower limits.
        /// </summary>
        public bool Sampling { get; set; }

        /// <summary>
        /// Whether the track's audio should be clamped between upper and lower limits.
        /// </summary>
        public bool SamplingAudio { get; set; }

        /// <summary>
        /// Whether the track should be evaluated when playing or exporting.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// All editor expansion flags and playback flags carry over unchanged. Clips keep their
        /// order within the track.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] V40.Track old) => new Track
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
            SalientRightHandExpanded = old.SalientRightHandExpanded,
        };
    }

    /// <summary>
    /// A playable segment of a track.
    /// </summary>
    public sealed class Clip
    {
        /// <summary>
        /// Frame at which the matching <see cref="PoseAnimation"/> begins to play <b>after</b> applying
        /// <see cref="CroppedStart"/>.
        /// </summary>
        public int Begin { get; set; }

        /// <summary>
        /// Frame relative to <see cref="Begin"/> at which the matching <see cref="PoseAnimation"/> concludes.
        /// </summary>
        public int CroppedEnd { get; set; }

        /// <summary>
        /// Number of frames by which the clip has been trimmed from its beginning frame
        /// <see cref="TakeReferenceId"/> to the start of the played clip.
        /// </summary>
        public int CroppedStart { get; set; }

        /// <summary>
        /// Group this clip with another clip's group.
        /// </summary>
        [NotNull]
        public List<int> GroupIds { get; set; }

        /// <summary>
        /// Unique within track.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Whether clip has no motion.
        /// </summary>
        public bool IsPose { get; set; }

        /// <summary>
        /// Id of the brilemex that this clip animates, if any.
        /// </summary>
        public int? BrilemexId { get; set; }

        /// <summary>
        /// Unique within track.
        /// </summary>
        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// Offset the animation from the stage origin by this amount.
        /// </summary>
        public Vector3 PositionOffset { get; set; }

        /// <summary>
        /// Zero or more reach handles.
        /// </summary>
        [NotNull]
        public List<ReachAnimation> ReachAnimations { get; set; }

        /// <summary>
        /// Describes recording parameters that are used to serialize mocap.
        /// </summary>
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        /// <summary>
        /// Array of blend shapes that was shot by the impersonator when the clip was being recorded.
        /// </summary>
        [NotNull]
        public float[] RestingFaceBlendShapes { get; set; }

        /// <summary>
        /// Roll, Pitch, Yaw angles to represent rotation (in degrees) offset from the stage origin.
        /// </summary>
        public Vector3 RotationOffset { get; set; }

        /// <summary>
        /// An ordered collection of body poses to interpolate.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientBody { get; set; }

        /// <summary>
        /// An ordered collection of face blend shape sets to interpolate.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientFace { get; set; }

        /// <summary>
        /// Left fingers don't exist in Apple Companion app. They are saved in scene but not shown in the UI.
        /// Flag is here to allow sharing rather than making a copy. They are implemented to support copy/paste T-pose.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientLeftFingers { get; set; }

        /// <summary>
        /// Right fingers don't exist in Apple Companion app. They are saved in scene but not shown in the UI.
        /// Flag is here to allow sharing rather than making a copy. They are implemented to support copy/paste T-pose.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientRightFingers { get; set; }

        /// <summary>
        /// Takes that appear in the Streaming Assets directory have an *unique* id associated
        /// that is important for disambiguating takes that are copies of other takes.
        /// </summary>
        public int TakeReferenceId { get; set; }

        /// <summary>
        /// GroupIds and RestingFaceBlendShapes are taken over by reference. Each of the four
        /// salient regions is upgraded from its own dedicated old property, so all four old
        /// properties must be non-null. RecordingSettings and ReachAnimations must also be present,
        /// or the Upgrade and Select calls will throw.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V40.Clip old) => new Clip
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
        };

        /// <summary>
        /// Reads the salient track for one region out of a list keyed by region type. Not called
        /// from any of the shown upgrade methods. When the list holds several entries of the same
        /// region, only the first one is used and the rest are dropped.
        /// </summary>
        private static SalientAnimation UpgradeSalientAnimation(
            IReadOnlyList<V40.SalientAnimation> animations,
            V40.SalientRegion region)
        {
            // FirstOrDefault yields null when no entry has this region, and an empty list gives
            // the same result. Neither case throws.
            var animation = animations.FirstOrDefault(a => a.Type == region);

            // A region missing from the old list still has to produce an animation. Every
            // SalientAnimation property on Clip is marked NotNull, so returning null here would
            // break that contract.
            if (animation == null)
            {
                animation = new V40.SalientAnimation
                {
                    Poses = new List<V40.SalientPose>(), Type = region,
                };
            }

            return SalientAnimation.Upgrade(animation);
        }
    }

    /// <summary>
    /// An animation that defines a reach target position and intervals for when to play it.
    /// </summary>
    public sealed class ReachAnimation
    {
        /// <summary>
        /// Decide when this reach clip should make the brilemex reach for this target.
        /// </summary>
        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }

        /// <summary>
        /// Which reach target of the brilemex should be driven to this target's position and rotation.
        /// </summary>
        public ReachTarget Target { get; set; }

        /// <summary>
        /// The reach target is cast by numeric value. Intervals is a list of structs, so each
        /// interval is copied by value into the new list.
        /// </summary>
        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V40.ReachAnimation old) => new ReachAnimation
        {
            Target = (ReachTarget)old.Target,
            Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList(),
        };
    }

    /// <summary>
    /// A representation of time with start frame and end frame. Should give people idea to when (start frame - end
    /// frame) reach pose should be put on.
    /// </summary>
    public struct IntervalWithTransition
    {
        /// <summary>
        /// First frame to play reach animation.
        /// </summary>
        public float From { get; set; }

        /// <summary>
        /// Last frame to play reach animation.
        /// </summary>
        public float To { get; set; }

        /// <summary>
        /// First frame on which reach animation starts. It is the frame after previous reach interval ends.
        /// </summary>
        public float TransitionFrom { get; set; }

        /// <summary>
        /// Last frame on which reach animation is fully on. It is the frame before the next reach interval begins.
        /// </summary>
        public float TransitionTo { get; set; }

        /// <summary>
        /// Projects project from a previous version.
        /// </summary>
        /// <param name="old">The old data.</param>
        /// <returns>Equivalent data for the current version project.</returns>
        public static IntervalWithTransition Upgrade(V40.IntervalWithTransition old) => new IntervalWithTransition
        {
            From = old.From,
            To = old.To,
            TransitionFrom = old.TransitionFrom,
            TransitionTo = old.TransitionTo,
        };
    }

    /// <summary>
    /// Select poses are moved individually, while intermediate frames are filled in with interpolation.
    /// </summary>
    public sealed class SalientAnimation
    {
        /// <summary>
        /// An ordered sequence of poses.
        /// </summary>
        [NotNull]
        public List<SalientPose> Poses { get; set; }

        /// <summary>
        /// Body, face, left hand or right hand.
        /// </summary>
        public SalientRegion Type { get; set; }

        /// <summary>
        /// Projects project from a previous version.
        /// </summary>
        /// <param name="old">The old data.</param>
        /// <returns>Equivalent data for the current version project.</returns>
        public static SalientAnimation Upgrade([NotNull] V40.SalientAnimation old) => new SalientAnimation
        {
            Type = (SalientRegion)old.Type,
            Poses = old.Poses.Select(SalientPose.Upgrade).ToList(),
        };
    }

    /// <summary>
    /// A keyframe that defines a posture.
    /// </summary>
    public sealed class SalientPose
    {
        /// <summary>
        /// Pose in user space (skeleton localized to the root bone of the brilemex).
        /// </summary>
        [CanBeNull]
        public EditedPose EditedPose { get; set; }

        /// <summary>
        /// Cycle index to place the pose.
        /// </summary>
        public int Frame { get; set; }

        /// <summary>
        /// Whether to evaluate the pose with a bell, linear or constant curve.
        /// </summary>
        public KeyType Type { get; set; }

        /// <summary>
        /// Projects project from a previous version.
        /// </summary>
        /// <param name="old">The old data.</param>
        /// <returns>Equivalent data for the current version project.</returns>
        public static SalientPose Upgrade([NotNull] V40.SalientPose old) => new SalientPose
        {
            Type = (KeyType)old.Type,
            Frame = old.Frame,
            EditedPose = null,
        };
    }

    /// <summary>
    /// A user-edited pose.
    /// </summary>
    public sealed class EditedPose
    {
        /// <summary>
        /// <para>
        /// The pose defined in local-space relative to the coordinate system of a humanoid character's root bone.
        /// </para>
        /// </summary>
        public HumanPose BodyPose { get; set; }

        /// <summary>
        /// <para>Preceded with effector.</para>
        /// <para>Destination position and rotation of character limb end nodes.</para>
        /// </summary>
        [NotNull]
        public Dictionary<AvatarIKGoal, Pose> EffectorPoses { get; set; }
    }

    /// <summary>
    /// Camera intrinsics and lens distortion obtained from a calibration.
    /// </summary>
    public sealed class IntrinsicsCalibrationPreset
    {
        /// <summary>
        /// Lens distortion values of a camera immediately after calibration.
        /// </summary>
        [NotNull]
        public DistortionCoefficients DistortionCoefficients { get; set; }

        /// <summary>
        /// Pixel height of the intrinsics calibration slate.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// <para>Encodes the field of view and lens center of a camera immediately after calibration.</para>
        /// <para>(Optional.) Created during the "Calibration Procedure" of Motive software.</para>
        /// </summary>
        [NotNull]
        public IntrinsicMatrix IntrinsicMatrix { get; set; }

        /// <summary>
        /// Whether the video's camera is distributed with the application and thus
        /// not editable.
        /// </summary>
        public bool IsBuiltInPreset { get; set; }

        /// <summary>
        /// Name of the preset.
        /// </summary>
        [NotNull]
        public string PresetName { get; set; }

        /// <summary>
        /// Pixel width of the intrinsics calibration slate.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// The intrinsic matrix and the distortion coefficients must both exist in the old preset,
        /// because their Upgrade calls are made unconditionally. The built-in flag is carried over,
        /// which keeps shipped presets read-only after the upgrade.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V40.IntrinsicsCalibrationPreset old) => new IntrinsicsCalibrationPreset
        {
            IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
            DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
            Width = old.Width,
            Height = old.Height,
            PresetName = old.PresetName,
            IsBuiltInPreset = old.IsBuiltInPreset,
        };
    }

    /// <summary>
    /// Borrows from UnityEngine.Texture2D so that Newtonsoft.JSON does not serialize Texture2D as a string.
    /// </summary>
    /// <remarks>
    /// For some reason, the serializer will try to serialize an object that implements UnityEngine.Texture2D
    /// as a string before it tries to recursively expand its public properties. Converting to another class bypasses this behavior.
    /// </remarks>
    public sealed class SerializableTexture2D
    {
        /// <inheritdoc cref="Texture2D.GetRawTextureData()"/>
        [NotNull]
        public byte[] Bytes { get; set; }

        /// <inheritdoc cref="Texture2D.height"/>
        public int Height { get; set; }

        /// <inheritdoc cref="Texture2D.width"/>
        public int Width { get; set; }

        /// <summary>
        /// The raw pixel bytes are shared with the old object and not duplicated. For large
        /// textures this avoids a second copy in memory.
        /// </summary>
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V40.SerializableTexture2D old) => new SerializableTexture2D
        {
            Width = old.Width,
            Height = old.Height,
            Bytes = old.Bytes,
        };
    }

    /// <summary>
    /// <para>
    /// A texture rendered on a quad object.  Streamlined to remove dependencies on UnityEngine that would make it
    /// more difficult to cross-serialize to Newtonsoft/protobuffer.
    /// </para>
    /// </summary>
    public sealed class MeshFromTexture
    {
        /// <summary>
        /// The depth image will be multiplied by this number to determine the 3rd dimension.
        /// </summary>
        public float DepthFactor { get; set; }

        /// <inheritdoc cref="Transform.position"/>
        public Vector3 Position { get; set; }

        /// <inheritdoc cref="Transform.rotation"/>
        public Quaternion Rotation { get; set; }

        /// <inheritdoc cref="Transform.localScale"/>
        public Vector3 Scale { get; set; }

        /// <summary>
        /// Color image of the mesh.
        /// </summary>
        [NotNull]
        public SerializableTexture2D Texture2D { get; set; }

        /// <summary>
        /// Optional depth image of the mesh.
        /// </summary>
        [CanBeNull]
        public SerializableTexture2D Texture2DDepth { get; set; }

        /// <summary>
        /// The color texture is required. The depth texture is optional and stays null when the old
        /// one was missing. The transform values and the depth factor are copied as they are.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V40.MeshFromTexture old) => new MeshFromTexture
        {
            Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
            Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale,
            DepthFactor = old.DepthFactor,
        };
    }

    /// <summary>
    /// A directional light in the scene that was used to create the project.
    /// </summary>
    public sealed class SerializableDirectionalLight
    {
        /// <inheritdoc cref="Light.enabled"/>
        public bool Active { get; set; }

        /// <inheritdoc cref="Transform.position"/>
        public Vector3 Position { get; set; }

        /// <inheritdoc cref="Transform.rotation"/>
        public Quaternion Rotation { get; set; }

        /// <inheritdoc cref="Transform.localScale"/>
        public Vector3 Scale { get; set; }

        /// <summary>
        /// The light state and the transform are copied one to one. The caller handles the case of
        /// a project with no light, because this method needs a non-null argument.
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V40.SerializableDirectionalLight old) =>
            new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
            };
    }

    /// <summary>
    /// Stores the frame rate as a decimal, so fractional rates keep their exact value without
    /// binary rounding.
    /// </summary>
    public sealed class FrameRate
    {
        /// <summary>
        /// Cycles per second, moved across unchanged from the old format.
        /// </summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// The argument is not marked NotNull, yet it is dereferenced, so a null old rate throws a
        /// NullReferenceException.
        /// </summary>
        [NotNull]
        public static FrameRate Upgrade(V40.FrameRate old) => new FrameRate
        {
            Rate = old.Rate,
        };
    }
}

/*
 * Defines the V10 shapes of saved take, animation, timeline and filter data, and builds each one
 * from its V9 counterpart through a static Upgrade method. Upgrade calls nest: Take.Upgrade calls
 * the RecordingSettings, AnimationBundle and Interval upgrades; Timeline.Upgrade walks Track, then
 * Clip, then each filter list; the animation classes descend into PoseAnimation, PositionAnimation
 * and RotationAnimation. Most members are copied field for field, and lists or arrays of V9
 * objects are rebuilt eagerly with Select and ToList or ToArray, which keeps their order and
 * count. Only three optional members are null-checked before upgrading, so any other nested V9
 * object or list must be non-null or the call throws.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V10
{
    /// <summary>
    /// One take, which points to its animations only through the integer ids held in
    /// AnimationBundle, together with its playback time and optional range.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? AnimatableId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// Upgrade copies the nullable bound as it is, so a V9 null stays null and is not replaced
        /// by a default.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        /// <summary>
        /// Holds only the id number; Upgrade copies it without checking that a take with that id
        /// exists.
        /// </summary>
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        /// <summary>
        /// After Upgrade every entry is a new Interval object, in the same order as the V9 list.
        /// </summary>
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }

        /// <summary>
        /// Scalars and ids are copied directly, the nested settings and bundle are upgraded, and
        /// the interval list is rebuilt element by element. The enum goes through a nullable cast
        /// by numeric value: null stays null, and a V9 value whose underlying number is 3 becomes
        /// whichever V10 member has the number 3, with no check that it is defined. A null V9
        /// RecordingSettings, AnimationBundle or HumanMotionFromMocap makes this throw.
        /// </summary>
        [NotNull] public static Take Upgrade([NotNull] global::Brilemex.Serialization.V9.Take old) =>
            new Take
            {
                Id = old.Id,
                AnimatableId = old.AnimatableId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                TakeVideoAnimationType = (TakeVideoAnimationType?)old.TakeVideoAnimationType,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList()
            };
    }

    /// <summary>
    /// A time span given by two floats. Upgrade copies both without checking their order, so an
    /// interval from 5 to 2 comes through unchanged.
    /// </summary>
    public sealed class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }

        [NotNull] public static Interval Upgrade([NotNull] global::Brilemex.Serialization.V9.Interval old) =>
            new Interval
            {
                Start = old.Start,
                End = old.End
            };
    }

    /// <summary>
    /// Seven independent flags. Upgrade copies each one, so any combination, including all false,
    /// carries over. Take and Clip each upgrade their own instance.
    /// </summary>
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        public bool UpperBody { get; set; }
        public bool Fingers { get; set; }
        public bool LowerBody { get; set; }
        public bool Video { get; set; }

        /// <summary>
        /// Reads every flag from old without a null check, so a null V9 settings object throws
        /// here.
        /// </summary>
        [NotNull] public static RecordingSettings Upgrade([NotNull] global::Brilemex.Serialization.V9.RecordingSettings old) =>
            new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                UpperBody = old.UpperBody,
                Fingers = old.Fingers,
                LowerBody = old.LowerBody,
                Video = old.Video
            };
    }

    /// <summary>
    /// Refers to animations by id rather than holding them. Each nullable id passes through Upgrade
    /// unchanged, whether it is null or set.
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
        /// Unlike the other lists in these upgrades, this one is assigned directly instead of
        /// rebuilt. When the V9 property holds a List&lt;int&gt;, the old and new bundles refer to
        /// the same list, and a change made through one shows in the other.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        [NotNull] public static AnimationBundle Upgrade([NotNull] global::Brilemex.Serialization.V9.AnimationBundle old) =>
            new AnimationBundle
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

    /// <summary>
    /// Muscle curves plus five pose tracks for body, feet and hands.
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

        /// <summary>
        /// The Muscles array is assigned directly, while each of the five PoseAnimation members
        /// gets a new object from PoseAnimation.Upgrade.
        /// </summary>
        [NotNull] public static HumanAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.HumanAnimation old) =>
            new HumanAnimation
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

    /// <summary>
    /// Facial capture data: named blend-shape curves, head and camera poses, and two eye rotations.
    /// </summary>
    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        public float Duration { get; set; }
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// The BlendShapes list of name and curve pairs is passed through as it is. The head and
        /// camera poses and both eyes are rebuilt by their own Upgrade methods, which in turn
        /// assign the AnimationCurve objects directly.
        /// </summary>
        [NotNull] public static FacialAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.FacialAnimation old) =>
            new FacialAnimation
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

    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }

        /// <summary>
        /// The clip object is assigned directly rather than rebuilt; only the wrapper object is
        /// new.
        /// </summary>
        [NotNull] public static AudioClipAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.AudioClipAnimation old) =>
            new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
    }

    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        /// <summary>
        /// Assigns the blend-shape list directly and copies the id and duration.
        /// </summary>
        [NotNull] public static LipSyncAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.LipSyncAnimation old) =>
            new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
    }

    /// <summary>
    /// Wraps one PoseAnimation under an id. Upgrade keeps the id and rebuilds the pose.
    /// </summary>
    public sealed class TransformAnimation
    {
        public int Id { get; set; }
        [NotNull] public PoseAnimation PoseAnimation { get; set; }

        [NotNull] public static TransformAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.TransformAnimation old) =>
            new TransformAnimation
            {
                Id = old.Id,
                PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation)
            };
    }

    /// <summary>
    /// Three arrays of per-landmark curves with no id of their own. Within these classes it is
    /// reached only through VideoAnimation.Mocap.
    /// </summary>
    public sealed class EstimatedPoseAnimation
    {
        [NotNull] public LandmarkAnimation[] BodyAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public LandmarkAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Each array is mapped element by element, so a V9 array of 5 landmarks becomes 5 new
        /// LandmarkAnimation objects in the same order. An empty array gives an empty array, but a
        /// null one throws.
        /// </summary>
        [NotNull] public static EstimatedPoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.EstimatedPoseAnimation old) =>
            new EstimatedPoseAnimation
            {
                BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
    }

    /// <summary>
    /// AnimationBundle.TriangulatedPoseAnimationId refers to this type by its Id value.
    /// </summary>
    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] BodyAnimation { get; set; }
        [NotNull] public PositionAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public PositionAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Same element-wise mapping as EstimatedPoseAnimation, but into PositionAnimation, and it
        /// also keeps the Id.
        /// </summary>
        [NotNull] public static TriangulatedPoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.TriangulatedPoseAnimation old) =>
            new TriangulatedPoseAnimation
            {
                Id = old.Id,
                BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray()
            };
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
        /// <summary>
        /// Copied as a plain number; Upgrade does not check it against Width or Height.
        /// </summary>
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// May be null. Upgrade calls the nested Upgrade only when the V9 value is present.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        /// <summary>
        /// Required. Upgrade converts it with no null check, so a V9 video that lacks it throws.
        /// </summary>
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }
        /// <summary>
        /// Copied as an int with no range check or normalization.
        /// </summary>
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        /// <summary>
        /// Of the nested objects, IntrinsicsCalibrationPreset and Mocap are upgraded only when
        /// non-null and otherwise stay null. ExtrinsicsMatrix is upgraded in every case. All scalar
        /// fields are copied one for one.
        /// </summary>
        [NotNull] public static VideoAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.VideoAnimation old) =>
            new VideoAnimation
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

    /// <summary>
    /// Flat numeric buffers. Upgrade assigns all four arrays directly, so their lengths and
    /// contents are whatever the V9 object held, and no link between the length of Values and the
    /// three byte arrays is checked.
    /// </summary>
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull] public static EstimatedMotion Upgrade([NotNull] global::Brilemex.Serialization.V9.EstimatedMotion old) =>
            new EstimatedMotion
            {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
    }

    /// <summary>
    /// Pairs a position animation with a rotation animation. HumanAnimation, FacialAnimation and
    /// TransformAnimation all upgrade their poses through this type.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Both halves are rebuilt through their own Upgrade methods, and a null half throws.
        /// </summary>
        [NotNull] public static PoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.PoseAnimation old) =>
            new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
    }

    /// <summary>
    /// Three coordinate curves plus a visibility curve for one landmark. Upgrade assigns all four
    /// curves directly.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull] public static LandmarkAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.LandmarkAnimation old) =>
            new LandmarkAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
    }

    /// <summary>
    /// X, Y and Z curves. Upgrade assigns them directly and does not rebuild or check them.
    /// </summary>
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull] public static PositionAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.PositionAnimation old) =>
            new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
    }

    /// <summary>
    /// Four curves for X, Y, Z and W. Upgrade copies them as they are, and nothing here normalizes
    /// their values.
    /// </summary>
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull] public static RotationAnimation Upgrade([NotNull] global::Brilemex.Serialization.V9.RotationAnimation old) =>
            new RotationAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
    }

    /// <summary>
    /// The top of the editing model: tracks hold clips, and clips hold filters.
    /// </summary>
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        /// <summary>
        /// Rebuilds every level in order, so the V9 order of tracks, and of clips within each
        /// track, is kept. A null Tracks list throws.
        /// </summary>
        [NotNull] public static Timeline Upgrade([NotNull] global::Brilemex.Serialization.V9.Timeline old) =>
            new Timeline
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

        /// <summary>
        /// Clips are upgraded one by one through Clip.Upgrade; the name and the three flags are
        /// copied.
        /// </summary>
        [NotNull] public static Track Upgrade([NotNull] global::Brilemex.Serialization.V9.Track old) =>
            new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible
            };
    }

    public sealed class Clip
    {
        [NotNull] public string Name { get; set; }
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        /// <summary>
        /// Unlike Take.CalibrationTakeReferenceId this is not nullable. Upgrade copies the number
        /// without looking it up.
        /// </summary>
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// The only optional nested object in a clip; Upgrade converts it only when present.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? AnimatableId { get; set; }
        public float Begin { get; set; }

        /// <summary>
        /// Each of the five filter lists is mapped with its own Upgrade, so an empty V9 list gives
        /// an empty V10 list and a null one throws. Within each list, the order and count of
        /// filters are kept.
        /// </summary>
        [NotNull] public static Clip Upgrade([NotNull] global::Brilemex.Serialization.V9.Clip old) =>
            new Clip
            {
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
                LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
                TakeReferenceId = old.TakeReferenceId,
                AnimationBundleSample = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
                AnimatableId = old.AnimatableId,
                Begin = old.Begin
            };
    }

    public sealed class KeyframeReductionFilter
    {
        /// <summary>
        /// Copied unchanged; Upgrade applies no range check.
        /// </summary>
        public float ReductionAmount { get; set; }

        [NotNull] public static KeyframeReductionFilter Upgrade([NotNull] global::Brilemex.Serialization.V9.KeyframeReductionFilter old) =>
            new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
    }

    /// <summary>
    /// Has no settings. Upgrade reads nothing from old and returns a new instance, so only the
    /// number and position of entries in Clip.LipSyncFilters carry over.
    /// </summary>
    public sealed class LipSyncFilter
    {
        [NotNull] public static LipSyncFilter Upgrade([NotNull] global::Brilemex.Serialization.V9.LipSyncFilter old) =>
            new LipSyncFilter();
    }

    public sealed class MedianFilter
    {
        /// <summary>
        /// Unsigned, so it cannot be negative. Upgrade does not reject zero.
        /// </summary>
        public uint WindowSize { get; set; }

        [NotNull] public static MedianFilter Upgrade([NotNull] global::Brilemex.Serialization.V9.MedianFilter old) =>
            new MedianFilter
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
        /// BodyPart is cast by numeric value: a V9 value whose number is 1 becomes the V10 member
        /// with the number 1, even if the names differ or no such member is defined. The four float
        /// settings are copied unchanged.
        /// </summary>
        [NotNull] public static OneEuroFilter Upgrade([NotNull] global::Brilemex.Serialization.V9.OneEuroFilter old) =>
            new OneEuroFilter
            {
                BodyPart = (BodyPart)old.BodyPart,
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

        /// <summary>
        /// Copies both floats unchanged, with no range checks.
        /// </summary>
        [NotNull] public static RemoveFootSlidingFilter Upgrade([NotNull] global::Brilemex.Serialization.V9.RemoveFootSlidingFilter old) =>
            new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }
}

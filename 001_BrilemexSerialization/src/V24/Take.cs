/*
 * Defines version 24 of the saved data for takes, timelines and their animations. Each type has a
 * static Upgrade that builds the V24 object from its V23 counterpart. The upgrades nest:
 * Timeline.Upgrade maps each Track, each Track maps each Clip, and each Clip upgrades its
 * RecordingSettings, its filter lists and its optional AnimationBundle sample; Take.Upgrade
 * descends the same way. AnimationBundle stores only integer ids, so each animation type, from
 * HumanAnimation to VideoAnimation, is upgraded through its own entry point. Most fields are
 * copied straight across. The exceptions are the renamed world-pose id and built-in-preset flag,
 * the mocap Type tag, and a resting blend-shape array that each Clip gets fresh.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V24
{
    /// <summary>
    /// Manually update this file when you make changes to Take.cs and its
    /// ancestors.
    /// </summary>
    public sealed class Take
    {
        /// <summary>
        /// Copied unchanged by Upgrade, so ids that refer to this take from other objects stay
        /// valid across the version change.
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        /// The null! initializer only silences nullable warnings: the property holds null until
        /// assigned. Code that builds a Take by hand must set every such property before use.
        /// </summary>
        public string Name { get; set; } = null!;
        
        public int? BrilemexId { get; set; }

        public RecordingSettings RecordingSettings { get; set; } = null!;

        public AnimationBundle AnimationBundle { get; set; } = null!;

        /// <summary>
        /// In and Out are nullable. A V23 take without an in or out point keeps null here rather
        /// than getting a default of 0.
        /// </summary>
        public float? In { get; set; }
        
        public float? Out { get; set; }

        public float CurrentTime { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }

        /// <summary>
        /// Copied as the same string the V23 take held; the upgrade does no lookup or validation of
        /// the preset.
        /// </summary>
        public string CurrentLensPreset { get; set; } = null!;

        /// <summary>
        /// A list of From/To spans. Upgrade rebuilds it element by element through
        /// Interval.Upgrade, keeping the order of the V23 list.
        /// </summary>
        public List<Interval> HumanMotionFromMocap { get; set; } = null!;

        public bool IsPose { get; set; }

        /// <summary>
        /// Builds a new Take field by field. RecordingSettings and AnimationBundle go through their
        /// own Upgrade methods, HumanMotionFromMocap is mapped through Interval.Upgrade, and the
        /// rest are copied. Any V23 collection passed to Select must be non-null, because Select
        /// needs a source. The animations that the bundle's ids point to are not touched here.
        /// </summary>
        public static Take Upgrade(V23.Take old) => new()
        {
            Id = old.Id,
            BrilemexId = old.BrilemexId,
            Name = old.Name,
            In = old.In,
            Out = old.Out,
            CurrentTime = old.CurrentTime,
            RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
            AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
            CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
            CurrentLensPreset = old.CurrentLensPreset,
            HumanMotionFromMocap = old.HumanMotionFromMocap
                .Select(Interval.Upgrade)
                .ToList(),
            IsPose = old.IsPose,
        };
    }
    
    /// <summary>
    /// A time span of two floats. Upgrade copies both ends, so a V23 interval of From 1.5 and To 3
    /// comes out as 1.5 and 3. No check is made that From is at most To.
    /// </summary>
    public sealed class Interval
    {
        public float From { get; set; }
        
        public float To { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static Interval Upgrade(V23.Interval old) => new()
        {
            From = old.From,
            To = old.To,
        };
    }
    
    /// <summary>
    /// Holds one flag per recorded channel. Both Take and Clip carry one of these and upgrade it
    /// with the same method.
    /// </summary>
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }

        public bool LipSync { get; set; }

        public bool Audio { get; set; }
        
        /// <summary>
        /// Upgrade passes this array across as it is, with no per-element step. Its length and
        /// meaning must therefore match between V23 and V24.
        /// </summary>
        public bool[] HumanBones { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static RecordingSettings Upgrade(V23.RecordingSettings old) => new()
        {
            Facial = old.Facial,
            LipSync = old.LipSync,
            Audio = old.Audio,
            HumanBones = old.HumanBones,
        };
    }

    /// <summary>
    /// Refers to the animations of a take by integer id, not by holding them. Upgrading a bundle
    /// copies ids only, and the animation objects are upgraded through their own Upgrade methods.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull]
        public int? HumanAnimationId { get; set; }
        
        [CanBeNull]
        public int? FacialAnimationId { get; set; }
        
        [CanBeNull]
        public int? LipSyncAnimationId { get; set; }
        
        [CanBeNull]
        public int? AudioClipAnimationId { get; set; }
        
        /// <summary>
        /// Filled from the V23 TriangulatedPoseAnimationId. The id value is unchanged; only the
        /// property name differs, matching WorldPoseAnimation.Upgrade, which takes a
        /// V23.TriangulatedPoseAnimation.
        /// </summary>
        [CanBeNull]
        public int? WorldPoseAnimationId { get; set; }
        
        /// <summary>
        /// Ordered.
        /// </summary>
        public List<int> VideoAnimationIds { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static AnimationBundle Upgrade(V23.AnimationBundle old) => new()
        {
            HumanAnimationId = old.HumanAnimationId,
            FacialAnimationId = old.FacialAnimationId,
            LipSyncAnimationId = old.LipSyncAnimationId,
            AudioClipAnimationId = old.AudioClipAnimationId,
            WorldPoseAnimationId = old.TriangulatedPoseAnimationId,
            VideoAnimationIds = old.VideoAnimationIds,
        };
    }
    
    /// <summary>
    /// Upgrade copies Id and Muscles and sends each of the five PoseAnimation parts through
    /// PoseAnimation.Upgrade. That in turn upgrades the position and rotation curve sets.
    /// </summary>
    public sealed class HumanAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Row-major, same order as AvatarMuscles.
        /// </summary>
        public AnimationCurve[] Muscles { get; set; } = null!;

        /// <summary>
        /// Body and the four hand and foot members share the same PoseAnimation shape: a position
        /// curve set plus a rotation curve set.
        /// </summary>
        public PoseAnimation Body { get; set; } = null!;

        public PoseAnimation LeftFoot { get; set; } = null!;

        public PoseAnimation RightFoot { get; set; } = null!;

        public PoseAnimation LeftHand { get; set; } = null!;

        public PoseAnimation RightHand { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static HumanAnimation Upgrade(V23.HumanAnimation old) => new()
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
    
    /// <summary>
    /// Upgrade copies Id, Duration and BlendShapes as they are. It upgrades the head and camera
    /// poses through PoseAnimation.Upgrade and the two eye rotations through
    /// RotationAnimation.Upgrade.
    /// </summary>
    public sealed class FacialAnimation
    {
        public int Id { get; set; }

        public float Duration { get; set; }
            
        /// <summary>
        /// Length is always 52.
        /// </summary>
        public List<(string name, AnimationCurve curve)> BlendShapes { get; set; } = null!;

        public PoseAnimation HeadPose { get; set; } = null!;

        public PoseAnimation CameraPose { get; set; } = null!;

        public RotationAnimation LeftEye { get; set; } = null!;

        public RotationAnimation RightEye { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static FacialAnimation Upgrade(V23.FacialAnimation old) => new()
        {
            Id = old.Id,
            Duration = old.Duration,
            BlendShapes = old.BlendShapes,
            HeadPose = PoseAnimation.Upgrade(old.HeadPose),
            CameraPose = PoseAnimation.Upgrade(old.CameraPose),
            LeftEye = RotationAnimation.Upgrade(old.LeftEye),
            RightEye = RotationAnimation.Upgrade(old.RightEye),
        };
    }

    /// <summary>
    /// Wraps a Unity AudioClip under an id. Upgrade carries the same clip value across and builds
    /// no new audio data.
    /// </summary>
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }

        public AudioClip AudioClip { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static AudioClipAnimation Upgrade(V23.AudioClipAnimation old) => new()
        {
            Id = old.Id,
            AudioClip = old.AudioClip,
        };
    }
    
    /// <summary>
    /// Same blend-shape list shape as FacialAnimation, a list of name-and-curve pairs. The
    /// documented count differs: 13 here against 52 there.
    /// </summary>
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Length is always 13.
        /// </summary>
        public List<(string name, AnimationCurve curve)> BlendShapes { get; set; } = null!;

        public float Duration { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static LipSyncAnimation Upgrade(V23.LipSyncAnimation old) => new()
        {
            Id = old.Id,
            BlendShapes = old.BlendShapes,
            Duration = old.Duration,
        };
    }
    
    /// <summary>
    /// For less redundancy.
    /// </summary>
    public sealed class MocapPoseAnimation
    {
        /// <summary>
        /// BlazePose is declared first, so it has the underlying value 0 and is also the default
        /// value of a fresh TypeDiscriminator.
        /// </summary>
        public enum TypeDiscriminator
        {
            BlazePose, AldatiaPose,
        }
        
        /// <summary>
        /// Tells readers of LandmarksAnimation which layout and landmark count to expect, as
        /// described on that property.
        /// </summary>
        public TypeDiscriminator Type { get; set; }
        
        /// <summary>
        /// When TypeDiscriminator.BlazePose, clockwise and only 33 landmarks.
        /// 
        /// When TypeDiscriminator.AldatiaPose, counterclockwise and 47
        /// landmarks in this exact order:
        /// - The 33 landmarks of BlazePose, plus 33-15, 33-16, 33-17, 33-18.
        /// - 21 left hand landmarks
        /// - 21 right hand landmarks
        /// - 468 face landmarks
        /// - 5 eyes landmarks
        /// </summary>
        public LandmarkAnimation[] LandmarksAnimation { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static MocapPoseAnimation Upgrade(V23.EstimatedPoseAnimation old) => new()
        {
            Type = MocapPoseAnimation.TypeDiscriminator.BlazePose,
            LandmarksAnimation = old.LandmarksAnimation
                .Select(LandmarkAnimation.Upgrade)
                .ToArray(),
        };
    }

    /// <summary>
    /// Built from a V23.TriangulatedPoseAnimation. Upgrade keeps Id and maps each position curve
    /// set in order, so index positions keep matching the documented marker order.
    /// </summary>
    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Ordered, same order as OpenposeMarker.
        /// </summary>
        public PositionAnimation[] PositionAnimations { get; set; } = null!;
        
        /// <summary>
        /// Never throws.
        /// </summary>
        public static WorldPoseAnimation Upgrade(V23.TriangulatedPoseAnimation old) => new()
        {
            Id = old.Id,
            PositionAnimations = old.PositionAnimations
                .Select(PositionAnimation.Upgrade)
                .ToArray(),
        };
    }

    /// <summary>
    /// Describes one video source with its size, timing, camera calibration and optional mocap
    /// result. Upgrade copies the plain fields and upgrades the nested calibration and mocap
    /// objects.
    /// </summary>
    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        
        public string Path { get; set; } = null!;
        
        public float Duration { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public float FrameRate { get; set; }

        /// <summary>
        /// Copied unchanged. Upgrade does not adjust timing, so a clip's sync to other channels is
        /// preserved exactly.
        /// </summary>
        public float SyncOffset { get; set; }

        public bool Muted { get; set; }

        public int ResolutionIndex { get; set; }
        
        /// <summary>
        /// Optional: Upgrade checks the V23 value for null first and keeps null rather than calling
        /// IntrinsicsCalibrationPreset.Upgrade.
        /// </summary>
        [CanBeNull]
        public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        /// <summary>
        /// Unlike the intrinsics preset, this is upgraded without a null check. The V23 video must
        /// therefore carry an extrinsics matrix.
        /// </summary>
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; } = null!;

        /// <summary>
        /// Optional. A null V23 Mocap stays null; otherwise it goes through
        /// MocapPoseAnimation.Upgrade, which tags it BlazePose.
        /// </summary>
        public MocapPoseAnimation? Mocap { get; set; }

        /// <summary>
        /// An integer copied as is. Upgrade, Width and Height do not interpret it together, so the
        /// sizes are not swapped for any rotation.
        /// </summary>
        public int Rotation { get; set; }
        
        public bool FlippedX { get; set; }

        public bool FlippedY { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static VideoAnimation Upgrade(V23.VideoAnimation old) => new()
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
            Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap),
            Rotation = old.Rotation,
            FlippedX = old.FlippedX,
            FlippedY = old.FlippedY,
        };
    }

    /// <summary>
    /// Holds a flat array of doubles plus three byte arrays for body, left hand and right hand.
    /// Upgrade hands all four arrays across as they are, with no per-element step.
    /// </summary>
    public sealed class EstimatedMotion
    {
        public double[] Values { get; set; } = null!;
        
        public byte[] HasBody { get; set; } = null!;
        
        public byte[] HasLeftHand { get; set; } = null!;
        
        public byte[] HasRightHand { get; set; } = null!;
        
        /// <summary>
        /// Never throws.
        /// </summary>
        public static EstimatedMotion Upgrade(V23.EstimatedMotion old) => new()
        {
            Values = old.Values,
            HasBody = old.HasBody,
            HasLeftHand = old.HasLeftHand,
            HasRightHand = old.HasRightHand,
        };
    }

    /// <summary>
    /// Pairs a position curve set with a rotation curve set. Upgrade sends each half to its own
    /// Upgrade method.
    /// </summary>
    public sealed class PoseAnimation
    {
        public PositionAnimation Position { get; set; } = null!;
        
        public RotationAnimation Rotation { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static PoseAnimation Upgrade(V23.PoseAnimation old) => new()
        {
            Position = PositionAnimation.Upgrade(old.Position),
            Rotation = RotationAnimation.Upgrade(old.Rotation),
        };
    }

    /// <summary>
    /// Four curves per landmark: X, Y and Z for position and Visibility for the detection score
    /// over time. Upgrade copies all four.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        public AnimationCurve X { get; set; } = null!;
        
        public AnimationCurve Y { get; set; } = null!;
        
        public AnimationCurve Z { get; set; } = null!;
        
        public AnimationCurve Visibility { get; set; } = null!;
        
        /// <summary>
        /// Never throws.
        /// </summary>
        public static LandmarkAnimation Upgrade(V23.LandmarkAnimation old) => new()
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Visibility = old.Visibility,
        };
    }
    
    /// <summary>
    /// Three curves for X, Y and Z over time. Upgrade copies each curve as it is.
    /// </summary>
    public sealed class PositionAnimation
    {
        public AnimationCurve X { get; set; } = null!;
        
        public AnimationCurve Y { get; set; } = null!;
        
        public AnimationCurve Z { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static PositionAnimation Upgrade(V23.PositionAnimation old) => new()
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
        };
    }
    
    /// <summary>
    /// Four curves named X, Y, Z and W, matching the component names of a Unity Quaternion. Upgrade
    /// copies each one.
    /// </summary>
    public sealed class RotationAnimation
    {
        public AnimationCurve X { get; set; } = null!;
        
        public AnimationCurve Y { get; set; } = null!;
        
        public AnimationCurve Z { get; set; } = null!;

        public AnimationCurve W { get; set; } = null!;
        
        /// <summary>
        /// Never throws.
        /// </summary>
        public static RotationAnimation Upgrade(V23.RotationAnimation old) => new()
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W,
        };
    }

    /// <summary>
    /// Upgrade maps Tracks through Track.Upgrade with Select and ToList. The bottom-to-top order,
    /// and so the stacking of tracks, is kept.
    /// </summary>
    public sealed class Timeline
    {
        /// <summary>
        /// Ordered list of Track, from bottom to top.
        /// </summary>
        public List<Track> Tracks { get; set; } = null!;

        /// <summary>
        /// CurrentTime, In and Out mirror the same fields on Take and are copied the same way, with
        /// null In or Out left null.
        /// </summary>
        public float CurrentTime { get; set; }
        
        public float? In { get; set; }

        public float? Out { get; set; }

        /// <summary>
        /// If the datatype of an existing class has changed, you have to
        /// add a new version of the class, add the class to the Timeline,
        /// and update this Upgrade() method accordingly.
        ///
        /// Never throws.
        /// </summary>
        public static Timeline Upgrade(V23.Timeline old) => new()
        {
            Tracks = old.Tracks
                .Select(Track.Upgrade)
                .ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out,
        };
    }

    /// <summary>
    /// Upgrade is declared above the properties, which has no effect in C#. It copies the name and
    /// the five flags and maps each clip through Clip.Upgrade, keeping clip order.
    /// </summary>
    public sealed class Track
    {
        /// <summary>
        /// If the datatype of an existing class has changed, you have to
        /// add a new version of the class, add the class to the Timeline,
        /// and update this Upgrade() method accordingly.
        ///
        /// Never throws.
        /// </summary>
        public static Track Upgrade(V23.Track old) => new()
        {
            Name = old.Name,
            Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            Sampling = old.Sampling,
            Locked = old.Locked,
            Visible = old.Visible,
            SamplingAudio = old.SamplingAudio,
            Expanded = old.Expanded,
        };
        
        public string Name { get; set; } = null!;
        
        /// <summary>
        /// Rebuilt by Upgrade as a new list, one upgraded Clip per V23 clip in the same order.
        /// </summary>
        public List<Clip> Clips { get; set; } = null!;

        public bool Sampling { get; set; }

        public bool Locked { get; set; }

        public bool Visible { get; set; }

        public bool SamplingAudio { get; set; }

        public bool Expanded { get; set; }
    }

    /// <summary>
    /// Upgrade copies ids, names, crop values, Begin and IsPose, and upgrades RecordingSettings and
    /// each filter list. It converts AnimationBundleSample only when it is non-null. GroupIds is
    /// passed across as it is. RestingFaceBlendShapes is not read from V23: every upgraded clip
    /// gets a new array of 67 zeros, whatever it held before.
    /// </summary>
    public sealed class Clip
    {
        public int Id { get; set; }

        public string Name { get; set; } = null!;

        /// <summary>
        /// Always non-negative.
        /// </summary>
        public float CroppedStart { get; set; }

        /// <summary>
        /// Always non-negative.
        /// </summary>
        public float CroppedEnd { get; set; }
        
        /// <summary>
        /// Each clip keeps its own recording settings, upgraded separately from the ones on the
        /// take that TakeReferenceId points to.
        /// </summary>
        public RecordingSettings RecordingSettings { get; set; } = null!;

        /// <summary>
        /// Each filter list is mapped with Select and ToList, so a clip with two median filters
        /// comes out with two MedianFilter objects holding the same WindowSize values. Order within
        /// each list is kept.
        /// </summary>
        public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; } = null!;

        public List<LipSyncFilter> LipSyncFilters { get; set; } = null!;

        public List<MedianFilter> MedianFilters { get; set; } = null!;

        public List<OneEuroFilter> OneEuroFilters { get; set; } = null!;

        public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; } = null!;

        /// <summary>
        /// Copied unchanged, so the clip keeps pointing at the Take with that Id after both are
        /// upgraded.
        /// </summary>
        public int TakeReferenceId { get; set; }

        /// <summary>
        /// Optional. Upgrade keeps null as null and otherwise upgrades through
        /// AnimationBundle.Upgrade, which copies ids and renames the world-pose field.
        /// </summary>
        [CanBeNull]
        public AnimationBundle? AnimationBundleSample { get; set; }

        /// <summary>
        /// This copies the same optional id as Take.BrilemexId.
        /// </summary>
        public int? BrilemexId { get; set; }

        /// <summary>
        /// Not yet used.
        /// </summary>
        public float Begin { get; set; }

        /// <summary>
        /// A group is made of one main clip plus its children.
        /// The main clip's Bundle contains all the animations.
        /// </summary>
        public List<int> GroupIds { get; set; } = null!;

        /// <summary>
        /// Always false for now.
        /// </summary>
        public bool IsPose { get; set; }

        /// <summary>
        /// For the Arkit curves it's always 67, for all others it's always 52.
        /// </summary>
        public float[] RestingFaceBlendShapes { get; set; } = null!;

        /// <summary>
        /// Never throws.
        /// </summary>
        public static Clip Upgrade(V23.Clip old) => new()
        {
            Id = old.Id,
            Name = old.Name,
            CroppedStart = old.CroppedStart,
            CroppedEnd = old.CroppedEnd,
            RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
            KeyframeReductionFilters = old.KeyframeReductionFilters
                .Select(KeyframeReductionFilter.Upgrade)
                .ToList(),
            LipSyncFilters = old.LipSyncFilters
                .Select(LipSyncFilter.Upgrade)
                .ToList(),
            MedianFilters = old.MedianFilters
                .Select(MedianFilter.Upgrade)
                .ToList(),
            OneEuroFilters = old.OneEuroFilters
                .Select(OneEuroFilter.Upgrade)
                .ToList(),
            RemoveFootSlidingFilters = old.RemoveFootSlidingFilters
                .Select(RemoveFootSlidingFilter.Upgrade)
                .ToList(),
            TakeReferenceId = old.TakeReferenceId,
            AnimationBundleSample = old.AnimationBundleSample == null
                ? null
                : AnimationBundle.Upgrade(old.AnimationBundleSample),
            BrilemexId = old.BrilemexId,
            Begin = old.Begin,
            GroupIds = old.GroupIds,
            IsPose = old.IsPose,
            RestingFaceBlendShapes = new float[67],
        };
    }
    
    /// <summary>
    /// Upgrade copies the single ReductionAmount value without range checks.
    /// </summary>
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static KeyframeReductionFilter Upgrade(V23.KeyframeReductionFilter old) => new()
        {
            ReductionAmount = old.ReductionAmount,
        };
    }

    /// <summary>
    /// Holds no settings. Upgrade ignores its argument and returns an empty instance, so only the
    /// number of filters in a clip's list carries over.
    /// </summary>
    public sealed class LipSyncFilter
    {
        /// <summary>
        /// Never throws.
        /// </summary>
        public static LipSyncFilter Upgrade(V23.LipSyncFilter old) => new();
    }

    /// <summary>
    /// WindowSize is unsigned, so negative window sizes cannot be stored. Upgrade copies the value
    /// as is.
    /// </summary>
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static MedianFilter Upgrade(V23.MedianFilter old) => new()
        {
            WindowSize = old.WindowSize,
        };
    }

    /// <summary>
    /// Five settings per filter, each copied by Upgrade; BodyPart is converted by an enum cast.
    /// </summary>
    public sealed class OneEuroFilter
    {
        /// <summary>
        /// Upgrade converts the V23 value with a plain cast, which keeps the numeric value. V23
        /// value 2 becomes whichever BodyPart has value 2, so the member values must line up
        /// between the two enums.
        /// </summary>
        public BodyPart BodyPart { get; set; }

        public float Frequency { get; set; }
        
        public float MinimumCutoffFrequency { get; set; }
        
        public float Beta { get; set; }
        
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static OneEuroFilter Upgrade(V23.OneEuroFilter old) => new()
        {
            BodyPart = (BodyPart) old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency, 
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative,
        };
    }

    public sealed class RemoveFootSlidingFilter
    {
        /// <summary>
        /// Copied by Upgrade along with Offset, with no range check on either.
        /// </summary>
        public float Threshold { get; set; }

        /// <summary>
        /// Unused.
        /// </summary>
        public float Offset { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static RemoveFootSlidingFilter Upgrade(V23.RemoveFootSlidingFilter old) => new()
        {
            Threshold = old.Threshold,
            Offset = old.Offset,
        };
    }
    
    /// <summary>
    /// Camera lens calibration: an intrinsic matrix, distortion terms and the image size they were
    /// measured at. Upgrade converts the matrix and the coefficients through their own Upgrade
    /// methods.
    /// </summary>
    public sealed class IntrinsicsCalibrationPreset
    {
        public IntrinsicMatrix IntrinsicMatrix { get; set; } = null!;
        
        public DistortionCoefficients DistortionCoefficients { get; set; } = null!;

        public int Width { get; set; }
        
        public int Height { get; set; }

        public string PresetName { get; set; } = null!;
        
        /// <summary>
        /// Filled from the V23 property spelled IsBuildInPreset; the flag value itself is
        /// unchanged.
        /// </summary>
        public bool IsBuiltInPreset { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static IntrinsicsCalibrationPreset Upgrade(V23.IntrinsicsCalibrationPreset old) => new()
        {
            IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
            DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
            Width = old.Width,
            Height = old.Height,
            PresetName = old.PresetName,
            IsBuiltInPreset = old.IsBuildInPreset,
        };
    }
    
    /// <summary>
    /// Lens distortion terms, K for radial and P for tangential in the common lens model. Upgrade
    /// copies all five doubles.
    /// </summary>
    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }

        public double K2 { get; set; }

        public double P1 { get; set; }

        public double P2 { get; set; }

        public double K3 { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static DistortionCoefficients Upgrade(V23.DistortionCoefficients old) => new()
        {
            K1 = old.K1,
            K2 = old.K2,
            P1 = old.P1,
            P2 = old.P2,
            K3 = old.K3,
        };
    }

    /// <summary>
    /// A 3 by 4 matrix stored as twelve doubles named by row then column. With M00 1000, M02 960
    /// and a camera-space point at x 0.5, z 2, the column is 1000 * 0.5 / 2 + 960 = 1210. Upgrade
    /// copies every entry unchanged.
    /// </summary>
    public sealed class IntrinsicMatrix
    {
        /// <summary>
        /// The focal length (in pixels) in the direction of the horizontal
        /// axis of the image, scaling X coordinates to columns.
        /// </summary>
        public double M00 { get; set; }
        
        public double M01 { get; set; }
        
        /// <summary>
        /// The principal point (in pixels) in the direction of the horizontal
        /// axis of the image, offsetting X coordinates to columns.
        /// </summary>
        public double M02 { get; set; }
        
        public double M03 { get; set; }
        
        public double M10 { get; set; }
        
        /// <summary>
        /// The focal length (in pixels) in the direction of the vertical
        /// axis of the image, scaling Y coordinates to rows.
        /// </summary>
        public double M11 { get; set; }
        
        /// <summary>
        /// The principal point (in pixels) in the direction of the vertical
        /// axis of the image, offsetting Y coordinates to rows.
        /// </summary>
        public double M12 { get; set; }
        
        public double M13 { get; set; }
        
        public double M20 { get; set; }
        
        public double M21 { get; set; }
        
        /// <summary>
        /// 1.
        /// </summary>
        public double M22 { get; set; }
        
        public double M23 { get; set; }

        /// <summary>
        /// Never throws.
        /// </summary>
        public static IntrinsicMatrix Upgrade(V23.IntrinsicMatrix old) => new()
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
        };
    }
}

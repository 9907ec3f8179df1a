/*
 * Defines the V21 form of a project's saved records (setups, takes, animation data, video sources
 * and the timeline) and gives each type a static Upgrade that builds it from the matching V20
 * record. Upgrades nest: a parent's Upgrade calls each child type's Upgrade, and lists and arrays
 * are mapped element by element through Enumerable.Select, which keeps their order and length.
 * Most values are copied as they are. The only changes are that Brilemex.RotationOffset becomes
 * Euler angles and Track.SamplingAudio is switched on. Apart from the two optional members checked
 * in VideoAnimation.Upgrade, a null list or nested record that reaches a Select or an Upgrade
 * makes the whole upgrade throw.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V21
{
    /// <summary>
    /// Offsets, blend-shape remapping, eye remapping and per-bone pose offsets for one humanoid
    /// setup, identified by Id.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }

        public Vector3 FootOffset { get; set; }

        /// <summary>
        /// Holds Euler angles, not a rotation. Upgrade fills it from eulerAngles, which Unity
        /// reports in degrees from 0 to 360. So a V20 turn of -90 degrees about Y arrives as (0,
        /// 270, 0), and code that reads it must not expect negative angles.
        /// </summary>
        public Vector3 RotationOffset { get; set; }
        
        public Vector3 PositionOffset { get; set; }

        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        [NotNull]
        public EyeRemapValues LeftEyeRemapValues { get; set; }

        [NotNull]
        public EyeRemapValues RightEyeRemapValues { get; set; }

        /// <summary>
        /// Offsets keyed by Unity's HumanBodyBones. Upgrade assigns the V20 dictionary directly
        /// instead of rebuilding it entry by entry.
        /// </summary>
        [NotNull]
        public Dictionary<HumanBodyBones,Vector3> PoseOffsets { get; set; }

        public bool EnforceTPoseOnImport { get; set; }

        [NotNull]
        public string UserName { get; set; }

        /// <summary>
        /// The remapping list and both eye remap values of old must be non-null. Enumerable.Select
        /// throws ArgumentNullException on a null list, and EyeRemapValues.Upgrade reads fields of
        /// its argument.
        /// </summary>
        public static Brilemex Upgrade([NotNull] global::Brilemex.Serialization.V20.Brilemex old)
        {
            // RotationOffset is the only value converted here. The remapping list is a new List
            // filled at once from the lazy Select, so any failure in
            // RemappingBlendShapeApple.Upgrade surfaces here rather than on later reads.
            return new Brilemex
            {
                Id = old.Id,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset.eulerAngles,
                AppleNameToBlendShapeRemapping = new List<RemappingBlendShapeApple>(System.Linq.Enumerable.Select(old.AppleNameToBlendShapeRemapping, RemappingBlendShapeApple.Upgrade)),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
                PositionOffset = old.PositionOffset
            };
        }
    }
    
    /// <summary>
    /// Vertical and horizontal minimum and maximum bounds for one eye. Brilemex keeps one instance
    /// for each side.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }

        public float MaxVertical { get; set; }

        public float MinHorizontal { get; set; }

        public float MaxHorizontal { get; set; }
        
        /// <summary>
        /// There is no NotNull on the parameter, yet a null old still throws NullReferenceException
        /// at the first field read.
        /// </summary>
        public static EyeRemapValues Upgrade(global::Brilemex.Serialization.V20.EyeRemapValues old)
        {
            return new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
        }
    }

    /// <summary>
    /// One remapping range, keyed by AppleName.
    /// </summary>
    public sealed class RemappingBlendShapeApple
    {
        [NotNull]
        public string AppleName { get; set; }

        public float MinRemapping { get; set; }

        public float MaxRemapping { get; set; }

        /// <summary>
        /// Brilemex.Upgrade passes this method to Select as a method group, so it must keep taking
        /// one V20 record and returning one V21 record, or that call stops compiling.
        /// </summary>
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] global::Brilemex.Serialization.V20.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }
    
    /// <summary>
    /// V21 take. The ids it holds (BrilemexId, CalibrationTakeReferenceId and the bundle ids) are
    /// copied unchanged, which keeps them matching the entries upgraded in SerializedProject.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }

        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// Null passes through Upgrade unchanged.
        /// </summary>
        public int? BrilemexId { get; set; }

        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }

        public float? In { get; set; }

        public float? Out { get; set; }

        public float CurrentTime { get; set; }

        public int? CalibrationTakeReferenceId { get; set; }

        [NotNull]
        public string CurrentLensPreset { get; set; }

        /// <summary>
        /// Rebuilt element by element through Interval.Upgrade, so the intervals keep their count
        /// and order.
        /// </summary>
        [NotNull]
        public List<Interval> HumanMotionFromMocap { get; set; }

        public bool IsPose { get; set; }
        
        /// <summary>
        /// RecordingSettings, AnimationBundle and HumanMotionFromMocap must be non-null in old,
        /// because each goes through an Upgrade or a Select. Every other value is copied as it is.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] global::Brilemex.Serialization.V20.Take old)
        {
            return new Take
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
                HumanMotionFromMocap = new List<Interval>(System.Linq.Enumerable.Select(old.HumanMotionFromMocap, Interval.Upgrade)),
                IsPose = old.IsPose
            };
        }
    }

    /// <summary>
    /// Upgrade copies Start and End without reordering them or checking that Start comes first.
    /// </summary>
    public sealed class Interval
    {
        public float Start { get; set; }

        public float End { get; set; }
        
        [NotNull]
        public static Interval Upgrade([NotNull] global::Brilemex.Serialization.V20.Interval old)
        {
            return new Interval
            {
                Start = old.Start,
                End = old.End
            };
        }
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }

        public bool LipSync { get; set; }

        public bool Audio { get; set; }

        /// <summary>
        /// Upgrade assigns the V20 array without resizing it, so its length is whatever V20 stored.
        /// </summary>
        [NotNull]
        public bool[] HumanBones { get; set; }
        
        [NotNull]
        public static RecordingSettings Upgrade([NotNull] global::Brilemex.Serialization.V20.RecordingSettings old)
        {
            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
        }
    }
    
    /// <summary>
    /// Each nullable id is copied as it is, so an id that was null in V20 stays null.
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

        [CanBeNull]
        public int? TriangulatedPoseAnimationId { get; set; }

        /// <summary>
        /// Assigned from V20 without a Select, unlike most lists in this file.
        /// </summary>
        [NotNull]
        public List<int> VideoAnimationIds { get; set; }
        
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] global::Brilemex.Serialization.V20.AnimationBundle old)
        {
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }

    public sealed class HumanAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [NotNull]
        public PoseAnimation Body { get; set; }

        [NotNull]
        public PoseAnimation LeftFoot { get; set; }

        [NotNull]
        public PoseAnimation RightFoot { get; set; }

        [NotNull]
        public PoseAnimation LeftHand { get; set; }

        [NotNull]
        public PoseAnimation RightHand { get; set; }
        
        /// <summary>
        /// Muscles is assigned as it is. The body, both feet and both hands each go through
        /// PoseAnimation.Upgrade, so all five must be present in old.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.HumanAnimation old)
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

    public sealed class FacialAnimation
    {
        public int Id { get; set; }

        public float Duration { get; set; }

        /// <summary>
        /// Pairs of a name and a curve. Upgrade assigns the V20 list without touching the pairs.
        /// </summary>
        [NotNull]
        public List<(string, AnimationCurve)> BlendShapes { get; set; }

        [NotNull]
        public PoseAnimation HeadPose { get; set; }

        [NotNull]
        public PoseAnimation CameraPose { get; set; }

        [NotNull]
        public RotationAnimation LeftEye { get; set; }

        [NotNull]
        public RotationAnimation RightEye { get; set; }
        
        /// <summary>
        /// The head and camera poses go through PoseAnimation.Upgrade and the eyes through
        /// RotationAnimation.Upgrade, so all four must be non-null in old.
        /// </summary>
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.FacialAnimation old)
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

    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Upgrade carries the V20 clip reference over unchanged.
        /// </summary>
        [NotNull]
        public AudioClip AudioClip { get; set; }
        
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.AudioClipAnimation old)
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
        /// The same pair form as FacialAnimation.BlendShapes, also passed through unchanged by
        /// Upgrade.
        /// </summary>
        [NotNull]
        public List<(string, AnimationCurve)> BlendShapes { get; set; }

        public float Duration { get; set; }
        
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    public sealed class EstimatedPoseAnimation
    {
        [NotNull]
        public LandmarkAnimation[] LandmarksAnimation { get; set; }
        
        /// <summary>
        /// Builds a new array with the same length and order as LandmarksAnimation. A null entry
        /// throws NullReferenceException inside LandmarkAnimation.Upgrade.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.EstimatedPoseAnimation old)
        {
            return new EstimatedPoseAnimation
            {
                LandmarksAnimation = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(old.LandmarksAnimation,LandmarkAnimation.Upgrade))
            };
        }
    }

    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public PositionAnimation[] PositionAnimations { get; set; }
        
        /// <summary>
        /// Id is copied, so AnimationBundle.TriangulatedPoseAnimationId, which is also copied,
        /// still holds the same value after upgrade.
        /// </summary>
        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.TriangulatedPoseAnimation old)
        {
            return new TriangulatedPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(old.PositionAnimations, PositionAnimation.Upgrade))
            };
        }
    }

    public sealed class VideoAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }

        public float Duration { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public float FrameRate { get; set; }

        public float SyncOffset { get; set; }

        public bool Muted { get; set; }

        public int ResolutionIndex { get; set; }

        /// <summary>
        /// May be null. Upgrade only calls the preset's Upgrade when V20 had one.
        /// </summary>
        [CanBeNull]
        public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        /// <summary>
        /// May be null. Upgrade skips EstimatedPoseAnimation.Upgrade when V20 had no mocap.
        /// </summary>
        [CanBeNull]
        public EstimatedPoseAnimation Mocap { get; set; }

        public int Rotation { get; set; }

        public bool FlippedX { get; set; }

        public bool FlippedY { get; set; }
        
        /// <summary>
        /// Only IntrinsicsCalibrationPreset and Mocap are null-checked. ExtrinsicsMatrix goes
        /// straight into its Upgrade, so it must be present in old.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.VideoAnimation old)
        {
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
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }

    public sealed class EstimatedMotion
    {
        [NotNull]
        public double[] Values { get; set; }

        /// <summary>
        /// HasBody, HasLeftHand and HasRightHand are byte arrays. Upgrade assigns all three, and
        /// Values, from V20 without conversion.
        /// </summary>
        [NotNull]
        public byte[] HasBody { get; set; }

        [NotNull]
        public byte[] HasLeftHand { get; set; }

        [NotNull]
        public byte[] HasRightHand { get; set; }
        
        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] global::Brilemex.Serialization.V20.EstimatedMotion old)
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
    /// A position curve set and a rotation curve set. Upgrade needs both to be non-null in old.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull]
        public PositionAnimation Position { get; set; }

        [NotNull]
        public RotationAnimation Rotation { get; set; }
        
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    public sealed class LandmarkAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }

        [NotNull]
        public AnimationCurve Visibility { get; set; }
        
        /// <summary>
        /// The four curves are assigned as they are, so their keyframes are unchanged.
        /// </summary>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.LandmarkAnimation old)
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
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }
        
        /// <summary>
        /// One curve for each axis, assigned without conversion.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }

    /// <summary>
    /// Four curves, X, Y, Z and W. Unlike Brilemex.RotationOffset, nothing is turned into Euler
    /// angles on upgrade.
    /// </summary>
    public sealed class RotationAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }
        
        [NotNull]
        public AnimationCurve W { get; set; }
        
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] global::Brilemex.Serialization.V20.RotationAnimation old)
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

    public sealed class Timeline
    {
        [NotNull]
        public List<Track> Tracks { get; set; }

        public float CurrentTime { get; set; }

        public float? In { get; set; }

        public float? Out { get; set; }
        
        /// <summary>
        /// Tracks are rebuilt in order through Track.Upgrade, so each upgraded track ends up with
        /// SamplingAudio on.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] global::Brilemex.Serialization.V20.Timeline old)
        {
            return new Timeline
            {
                Tracks = new List<Track>(System.Linq.Enumerable.Select(old.Tracks,Track.Upgrade)),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }

    public sealed class Track
    {
        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public List<Clip> Clips { get; set; }

        public bool Sampling { get; set; }

        public bool Locked { get; set; }

        public bool Visible { get; set; }

        public bool SamplingAudio { get; set; }
        
        /// <summary>
        /// Clips go through Clip.Upgrade in order. SamplingAudio is not read from V20 at all; it is
        /// set to true for each track.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] global::Brilemex.Serialization.V20.Track old)
        {
            return new Track
            {
                Name = old.Name,
                Clips = new List<Clip>(System.Linq.Enumerable.Select(old.Clips,Clip.Upgrade)),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = true
            };
        }
    }
}

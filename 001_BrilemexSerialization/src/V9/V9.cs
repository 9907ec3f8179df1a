/*
 * Defines the V9 save-format data classes. Each class has a static Upgrade that builds it from its
 * V8 counterpart. Take.Upgrade calls down into RecordingSettings, AnimationBundle and Interval.
 * Timeline.Upgrade calls Track.Upgrade, which calls Clip.Upgrade, which upgrades the filters and
 * the optional bundle sample. VideoAnimation.Upgrade handles the calibration data and the optional
 * EstimatedPoseAnimation, whose arrays go through LandmarkAnimation.Upgrade. Most members are
 * copied by assignment, so lists, arrays, curves and clips end up shared between the old and new
 * objects, and every Id is kept unchanged. The only added content is FacialAnimation's head,
 * camera and eye data, which start as empty curves.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V9 {
    /// <summary>
    /// One recorded take: its name, optional animatable link, recording flags, animation bundle,
    /// optional In/Out range, playhead time and the intervals listed in HumanMotionFromMocap.
    /// </summary>
    public sealed class Take {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? AnimatableId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// Nullable enum. Upgrade casts the V8 value by its underlying number, so null stays null
        /// and a value becomes the V9 member with the same number.
        /// </summary>
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        /// <summary>
        /// Upgrade builds a new list of new Interval objects in the same order. An empty list gives
        /// an empty list, and a null list makes Select throw ArgumentNullException.
        /// </summary>
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }

        /// <summary>
        /// Assigns scalar and nullable members directly, including Id, so numeric references to
        /// this take from V8 data still resolve in V9. Nested settings and the bundle are upgraded
        /// into new objects. The string members are passed through without any check for null.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V8.Take old) {
            return new Take {
                Id = old.Id,
                AnimatableId = old.AnimatableId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                TakeVideoAnimationType = (TakeVideoAnimationType?) old.TakeVideoAnimationType,
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList()
            };
        }
    }

    /// <summary>
    /// A pair of times with no ordering enforced. Upgrade copies both floats, so an interval of
    /// (1.5, 3.0) stays (1.5, 3.0).
    /// </summary>
    public sealed class Interval {
        public float Start { get; set; }
        public float End { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V8.Interval old) {
            return new Interval {
                Start = old.Start,
                End = old.End
            };
        }
    }

    /// <summary>
    /// Seven on/off recording flags. Take and Clip each call Upgrade separately, so each gets its
    /// own object and the flags are copied one for one.
    /// </summary>
    public sealed class RecordingSettings {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        public bool UpperBody { get; set; }
        public bool Fingers { get; set; }
        public bool LowerBody { get; set; }
        public bool Video { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V8.RecordingSettings old) {
            return new RecordingSettings {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                UpperBody = old.UpperBody,
                Fingers = old.Fingers,
                LowerBody = old.LowerBody,
                Video = old.Video
            };
        }
    }

    /// <summary>
    /// Refers to animation records by their Id numbers rather than holding them. A null id means
    /// the bundle has no animation of that kind. Video animations are a list because a bundle can
    /// hold several.
    /// </summary>
    public sealed class AnimationBundle {
        /// Type: <see cref="V9.HumanAnimation"/>.
        [CanBeNull] public int? HumanAnimationId { get; set; }

        /// Type: <see cref="V9.FacialAnimation"/>.
        [CanBeNull] public int? FacialAnimationId { get; set; }

        /// Type: <see cref="V9.LipSyncAnimation"/>.
        [CanBeNull] public int? LipSyncAnimationId { get; set; }

        /// Type: <see cref="V9.AudioClipAnimation"/>.
        [CanBeNull] public int? AudioClipAnimationId { get; set; }

        /// Type: <see cref="V9.TransformAnimation"/>.
        [CanBeNull] public int? TransformAnimationId { get; set; }

        /// Type: <see cref="V9.TriangulatedPoseAnimation"/>.
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }

        /// Type: <see cref="V9.VideoAnimation"/>.
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        /// <summary>
        /// Copies the nullable ids unchanged and assigns VideoAnimationIds by reference. The old
        /// and new bundles therefore share one List&lt;int&gt;, so changing it through either
        /// bundle shows in both.
        /// </summary>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V8.AnimationBundle old) {
            return new AnimationBundle {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }

    /// <summary>
    /// Muscles is an array of curves assigned by reference on upgrade. Each of the five poses
    /// becomes a new PoseAnimation wrapper around the same V8 curve objects.
    /// </summary>
    public sealed class HumanAnimation {
        public int Id { get; set; }
        [NotNull] public UnityEngine.AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V8.HumanAnimation old) {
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

    public sealed class FacialAnimation {
        public int Id { get; set; }
        public float Duration { get; set; }
        /// <summary>
        /// Name and curve pairs, in the same order as in V8. Upgrade assigns the list itself, so it
        /// is shared with the V8 object.
        /// </summary>
        [NotNull] public List<(string name, UnityEngine.AnimationCurve curve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V8.FacialAnimation old) {
            // The previous version has no head, camera or eye data, so these four members get
            // fresh objects of empty curves instead of upgraded ones.
            RotationAnimation EmptyRotation() => new RotationAnimation { X = new UnityEngine.AnimationCurve(), Y = new UnityEngine.AnimationCurve(), Z = new UnityEngine.AnimationCurve(), W = new UnityEngine.AnimationCurve() };
            // Each call creates new curve objects. HeadPose and CameraPose, and LeftEye and
            // RightEye, therefore never share a curve, and editing one cannot change its twin. A
            // pose holds three position curves plus four rotation curves.
            PoseAnimation EmptyPose() => new PoseAnimation { Position = new PositionAnimation { X = new UnityEngine.AnimationCurve(), Y = new UnityEngine.AnimationCurve(), Z = new UnityEngine.AnimationCurve() }, Rotation = EmptyRotation() };
            // Id, Duration and BlendShapes carry over, and the four new members get their own
            // empty objects.
            return new FacialAnimation {
                Id = old.Id,
                Duration = old.Duration,
                BlendShapes = old.BlendShapes,
                HeadPose = EmptyPose(),
                CameraPose = EmptyPose(),
                LeftEye = EmptyRotation(),
                RightEye = EmptyRotation()
            };
        }
    }

    /// <summary>
    /// Upgrade copies the reference to the Unity AudioClip, so old and new records point at the
    /// same clip object.
    /// </summary>
    public sealed class AudioClipAnimation {
        public int Id { get; set; }
        [NotNull] public UnityEngine.AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V8.AudioClipAnimation old) {
            return new AudioClipAnimation {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }
    
    /// <summary>
    /// Like FacialAnimation's blend shapes, this list is shared with the V8 object after upgrade,
    /// and Duration is copied as a float.
    /// </summary>
    public sealed class LipSyncAnimation {
        public int Id { get; set; }
        [NotNull] public List<(string name, UnityEngine.AnimationCurve curve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V8.LipSyncAnimation old) {
            return new LipSyncAnimation {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    /// <summary>
    /// Holds one pose animation. Upgrade keeps Id and wraps the same curves in new PoseAnimation
    /// and component objects.
    /// </summary>
    public sealed class TransformAnimation {
        public int Id { get; set; }
        [NotNull] public PoseAnimation PoseAnimation { get; set; }

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] V8.TransformAnimation old) {
            return new TransformAnimation {
                Id = old.Id,
                PoseAnimation = V9.PoseAnimation.Upgrade(old.PoseAnimation)
            };
        }
    }
    
    /// <summary>
    /// Has no Id, because it is held inline in VideoAnimation.Mocap rather than referenced from a
    /// bundle.
    /// </summary>
    public sealed class EstimatedPoseAnimation {
        /// Type: <see cref="LandmarkAnimation"/>.
        [NotNull] public LandmarkAnimation[] BodyAnimation { get; set; }
        
        /// Type: <see cref="LandmarkAnimation"/>.
        [NotNull] public LandmarkAnimation[] LeftHandAnimation { get; set; }
        
        /// Type: <see cref="LandmarkAnimation"/>.
        [NotNull] public LandmarkAnimation[] RightHandAnimation { get; set; }
        
        /// <summary>
        /// Maps each array element by element into new LandmarkAnimation objects, so an array of n
        /// landmarks gives an array of n in the same order. A null array makes Select throw.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V8.EstimatedPoseAnimation old) {
            return new EstimatedPoseAnimation {
                BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            };
        }    
    }

    /// <summary>
    /// Referenced from AnimationBundle by Id. Its three arrays hold one position animation per
    /// point, and Upgrade maps each element in order, keeping the array lengths.
    /// </summary>
    public sealed class TriangulatedPoseAnimation {
        public int Id { get; set; }
        [NotNull] public PositionAnimation[] BodyAnimation { get; set; }
        [NotNull] public PositionAnimation[] LeftHandAnimation { get; set; }
        [NotNull] public PositionAnimation[] RightHandAnimation { get; set; }
        
        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V8.TriangulatedPoseAnimation old) {
            return new TriangulatedPoseAnimation {
                Id = old.Id,
                BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray()
            };
        }    
    }

    /// <summary>
    /// One video source: file path, timing, size, frame rate, sync offset, orientation flags,
    /// calibration data and optional per-video pose data.
    /// </summary>
    public sealed class VideoAnimation {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public float Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }
        
        /// <summary>
        /// IntrinsicsCalibrationPreset and Mocap are optional: they are upgraded only when present,
        /// and null stays null. ExtrinsicsMatrix is upgraded unconditionally, so it must not be
        /// null. The remaining scalars and the path are copied unchanged.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V8.VideoAnimation old) {
            return new VideoAnimation {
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
                Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }

    /// <summary>
    /// Four arrays, each assigned by reference on upgrade, so the V8 and V9 objects share the same
    /// buffers. Their lengths are not checked against one another.
    /// </summary>
    public sealed class EstimatedMotion {
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V8.EstimatedMotion old) {
            return new EstimatedMotion {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
        }
    }

    /// <summary>
    /// Pairs a position animation with a rotation animation. Upgrade makes new wrappers for both,
    /// but the curves inside are the same objects as in V8.
    /// </summary>
    public sealed class PoseAnimation {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V8.PoseAnimation old) {
            return new PoseAnimation {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    /// <summary>
    /// Four curves, X, Y, Z and Visibility, all shared with the V8 landmark after upgrade.
    /// </summary>
    public sealed class LandmarkAnimation {
        [NotNull] public UnityEngine.AnimationCurve X { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Z { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Visibility { get; set; }
        
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V8.LandmarkAnimation old) {
            return new LandmarkAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
        }
    }

    /// <summary>
    /// Three curves, X, Y and Z. Upgrade creates a new wrapper around the same three curve objects.
    /// </summary>
    public sealed class PositionAnimation {
        [NotNull] public UnityEngine.AnimationCurve X { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Z { get; set; }
        
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V8.PositionAnimation old) {
            return new PositionAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }

    /// <summary>
    /// Four curves, X, Y, Z and W. Upgrade passes the same four curve objects through, which is why
    /// FacialAnimation builds fresh empty ones instead.
    /// </summary>
    public sealed class RotationAnimation {
        [NotNull] public UnityEngine.AnimationCurve X { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Z { get; set; }
        [NotNull] public UnityEngine.AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V8.RotationAnimation old) {
            return new RotationAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
        }
    }

    /// <summary>
    /// The editing timeline: its tracks plus playhead and optional In/Out, mirroring the time
    /// members on Take.
    /// </summary>
    public sealed class Timeline {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        /// <summary>
        /// Tracks are upgraded in their original order, which is kept because Select and ToList
        /// preserve sequence. A null Tracks list makes Select throw.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] V8.Timeline old) {
            return new Timeline {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }

    /// <summary>
    /// A named track with its ordered clips and three state flags. Upgrade copies the flags and
    /// maps each clip in order.
    /// </summary>
    public sealed class Track {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V8.Track old) {
            return new Track {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible
            };
        }
    }

    /// <summary>
    /// A placed section of a take: name, crop range, start time Begin, recording flags, filter
    /// lists, the numeric take reference and an optional sampled bundle.
    /// </summary>
    public sealed class Clip {
        [NotNull] public string Name { get; set; }
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        public int TakeReferenceId { get; set; }
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? AnimatableId { get; set; }
        public float Begin { get; set; }

        /// <summary>
        /// Each of the five filter lists becomes a new list of upgraded filters, keeping their
        /// order and count. AnimationBundleSample is upgraded only when present. TakeReferenceId
        /// and AnimatableId are copied, which matches the Ids that Take.Upgrade keeps.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V8.Clip old) {
            return new Clip {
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
    }

    /// <summary>
    /// One float setting, copied unchanged on upgrade.
    /// </summary>
    public sealed class KeyframeReductionFilter {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V8.KeyframeReductionFilter old) {
            return new KeyframeReductionFilter {
                ReductionAmount = old.ReductionAmount
            };
        }
    }

    /// <summary>
    /// Has no members, so Upgrade ignores its argument and returns a new empty instance.
    /// </summary>
    public sealed class LipSyncFilter {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V8.LipSyncFilter old) {
            return new LipSyncFilter();
        }
    }

    /// <summary>
    /// Unsigned window size, copied as-is, so a value of 0 passes through without change.
    /// </summary>
    public sealed class MedianFilter {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V8.MedianFilter old) {
            return new MedianFilter {
                WindowSize = old.WindowSize
            };
        }
    }

    /// <summary>
    /// BodyPart is cast from the V8 enum by its underlying number, so V8 value 2 becomes whichever
    /// V9 member is numbered 2. The four float settings are copied unchanged.
    /// </summary>
    public sealed class OneEuroFilter {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V8.OneEuroFilter old) {
            return new OneEuroFilter {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
        }
    }

    /// <summary>
    /// Two float settings, Threshold and Offset, each copied unchanged on upgrade.
    /// </summary>
    public sealed class RemoveFootSlidingFilter {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V8.RemoveFootSlidingFilter old) {
            return new RemoveFootSlidingFilter {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
        }
    }
}

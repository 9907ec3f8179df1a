/*
 * Converts V15 serialized project data into the V16 object model, one class per V15 type, each
 * with a static Upgrade that takes the V15 instance and returns a new V16 one. Composite types
 * call the Upgrade of their children, so one call on a root such as Take or Timeline walks the
 * whole tree: Timeline to Track to Clip to its filter lists, and Take to RecordingSettings,
 * AnimationBundle and Interval. Most values are copied one to one, and collections of plain values
 * or curves are handed over by reference. The two pose animation types are reshaped into 78-slot
 * arrays. Enums are cast by numeric value. No state is held between calls, so the Upgrade methods
 * can run in any order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V16
{
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Copies the four bounds unchanged and checks nothing, so a V15 pair whose minimum exceeds
        /// its maximum stays inverted after the upgrade.
        /// </summary>
        public static EyeRemapValues Upgrade(V15.EyeRemapValues old)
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

    public sealed class RemappingBlendShapeApple
    {
        /// <summary>
        /// The NotNull annotation is only a static-analysis hint; Upgrade copies whatever AppleName
        /// the V15 object had, null included.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [JetBrains.Annotations.NotNull]
        public static RemappingBlendShapeApple Upgrade([JetBrains.Annotations.NotNull] V15.RemappingBlendShapeApple old)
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
    /// Top-level recorded item. Upgrade builds the whole V16 subtree for its RecordingSettings,
    /// AnimationBundle and HumanMotionFromMocap intervals.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [JetBrains.Annotations.NotNull] public RecordingSettings RecordingSettings { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out stay nullable through the upgrade, so a take without either mark keeps null
        /// rather than getting 0 or the duration.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        /// <summary>
        /// Copied as a raw id. Nothing here checks that it matches an existing take.
        /// </summary>
        public int? CalibrationTakeReferenceId { get; set; }

        [JetBrains.Annotations.NotNull]
        public string CurrentLensPreset { get; set; }

        [JetBrains.Annotations.NotNull]
        public List<Interval> HumanMotionFromMocap { get; set; }

        public bool IsPose { get; set; }
        
        
        /// <summary>
        /// The old take and its RecordingSettings, AnimationBundle and HumanMotionFromMocap must be
        /// non-null, because each is dereferenced or passed to Select without a check.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public static Take Upgrade([JetBrains.Annotations.NotNull] V15.Take old)
        {
            // TakeVideoAnimationType is converted through its underlying number: HasValue picks
            // the cast, and otherwise the result is an explicitly typed null. A V15 value of 2
            // becomes whatever V16 member has the value 2, not the member with the same name.
            // HumanMotionFromMocap is rebuilt as a new List of new Interval objects, so adding or
            // removing entries later does not touch the V15 list.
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
                TakeVideoAnimationType = old.TakeVideoAnimationType.HasValue ? (TakeVideoAnimationType)old.TakeVideoAnimationType.Value : (TakeVideoAnimationType?)null,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose
            };
        }
    }
    
    /// <summary>
    /// A time span copied field for field. Upgrade does not require Start to be less than or equal
    /// to End.
    /// </summary>
    public sealed class Interval
    {
        public float Start { get; set; }
        public float End { get; set; }

        
        [JetBrains.Annotations.NotNull]
        public static Interval Upgrade([JetBrains.Annotations.NotNull] V15.Interval old)
        {
            return new Interval
            {
                Start = old.Start,
                End = old.End
            };
        }
    }

    /// <summary>
    /// The per-channel flags of a recording, reused by both Take and Clip.
    /// </summary>
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        [JetBrains.Annotations.NotNull] public bool[] HumanBones { get; set; }
        
        
        [JetBrains.Annotations.NotNull]
        public static RecordingSettings Upgrade([JetBrains.Annotations.NotNull] V15.RecordingSettings old)
        {
            // HumanBones is assigned without cloning. If the V15 value is a bool array, the old
            // and new objects share one array, and writing an element through either one changes
            // both.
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
    /// References to animation records by integer id, one optional id per channel plus a list of
    /// video ids. Null means the channel has no animation.
    /// </summary>
    public sealed class AnimationBundle
    {
        [JetBrains.Annotations.CanBeNull] public int? HumanAnimationId { get; set; }
        [JetBrains.Annotations.CanBeNull] public int? FacialAnimationId { get; set; }
        [JetBrains.Annotations.CanBeNull] public int? LipSyncAnimationId { get; set; }
        [JetBrains.Annotations.CanBeNull] public int? AudioClipAnimationId { get; set; }
        [JetBrains.Annotations.CanBeNull] public int? TransformAnimationId { get; set; }
        [JetBrains.Annotations.CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        [JetBrains.Annotations.NotNull] public List<int> VideoAnimationIds { get; set; }


        [JetBrains.Annotations.NotNull]
        public static AnimationBundle Upgrade([JetBrains.Annotations.NotNull] V15.AnimationBundle old)
        {
            // The six nullable ids copy across with null kept as null. VideoAnimationIds is
            // assigned as is, not rebuilt like the interval list in Take.Upgrade, so the new
            // bundle holds the same list object that the old property returned.
            return new AnimationBundle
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
    }


    /// <summary>
    /// A humanoid animation. It has a curve array for muscles and five separate pose tracks, for
    /// the body, both feet and both hands.
    /// </summary>
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve[] Muscles { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation Body { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation LeftFoot { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation RightFoot { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation LeftHand { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation RightHand { get; set; }


        [JetBrains.Annotations.NotNull]
        public static HumanAnimation Upgrade([JetBrains.Annotations.NotNull] V15.HumanAnimation old)
        {
            // Muscles is passed through by reference. Each of the five PoseAnimation members goes
            // through PoseAnimation.Upgrade, so all five must be non-null in the V15 data.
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

    /// <summary>
    /// Face capture data. It has named blend-shape curves, head and camera poses, and a rotation
    /// track for each eye.
    /// </summary>
    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        public float Duration { get; set; }
        [JetBrains.Annotations.NotNull] public List<(string blendShapeKey, AnimationCurve curve)> BlendShapes { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation HeadPose { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation CameraPose { get; set; }
        [JetBrains.Annotations.NotNull] public RotationAnimation LeftEye { get; set; }
        [JetBrains.Annotations.NotNull] public RotationAnimation RightEye { get; set; }


        [JetBrains.Annotations.NotNull]
        public static FacialAnimation Upgrade([JetBrains.Annotations.NotNull] V15.FacialAnimation old)
        {
            // BlendShapes is a list of (key, curve) tuples and is assigned without rebuilding, so
            // key order and duplicate keys carry over unchanged. The pose and eye members are
            // upgraded one by one.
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
        /// Holds a Unity AudioClip reference. Upgrade copies the reference only, and the audio data
        /// is not touched.
        /// </summary>
        [JetBrains.Annotations.NotNull] public AudioClip AudioClip { get; set; }


        [JetBrains.Annotations.NotNull]
        public static AudioClipAnimation Upgrade([JetBrains.Annotations.NotNull] V15.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }

    /// <summary>
    /// Lip-sync curves keyed by blend-shape name, plus a duration stored as a separate value.
    /// </summary>
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public List<(string blendShapeKey, AnimationCurve curve)> BlendShapes { get; set; }
        public float Duration { get; set; }


        [JetBrains.Annotations.NotNull]
        public static LipSyncAnimation Upgrade([JetBrains.Annotations.NotNull] V15.LipSyncAnimation old)
        {
            // Copies id, blend-shape list and duration as they are. Duration is not recomputed
            // from the curves.
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    /// <summary>
    /// Wraps one PoseAnimation under an id. Upgrade keeps the id and upgrades the pose.
    /// </summary>
    public sealed class TransformAnimation
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation PoseAnimation { get; set; }


        [JetBrains.Annotations.NotNull]
        public static TransformAnimation Upgrade([JetBrains.Annotations.NotNull] V15.TransformAnimation old)
        {
            return new TransformAnimation
            {
                Id = old.Id,
                PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation)
            };
        }
    }

    /// <summary>
    /// Per-landmark curves estimated from a video. V15 kept body, left-hand and right-hand curves
    /// in three separate arrays, and V16 packs them into one array with fixed index ranges.
    /// </summary>
    public sealed class EstimatedPoseAnimation
    {
        [JetBrains.Annotations.NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }


        /// <summary>
        /// Slot layout of the result: 0 to 32 hold the body, 33 to 35 hold empty filler curves, 36
        /// to 56 hold the left hand, and 57 to 77 hold the right hand. The V15 arrays must hold at
        /// least 33, 21 and 21 entries, or the reads below throw IndexOutOfRangeException. Any
        /// entries beyond those counts are dropped.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public static EstimatedPoseAnimation Upgrade([JetBrains.Annotations.NotNull] V15.EstimatedPoseAnimation old)
        {
            // Fixed size of 78: 33 body slots, 3 filler slots, 21 left-hand slots and 21
            // right-hand slots.
            var landmarks = new LandmarkAnimation[78];
            
            for (int i = 0; i < 33; ++i)
            {
                landmarks[i] = LandmarkAnimation.Upgrade(old.BodyAnimation[i]);
            }

            // V15 has no source for slots 33 to 35. They get fresh AnimationCurve objects with no
            // keys, so every slot is non-null and code reading the array never finds a missing
            // entry.
            for (int i = 33; i < 36; ++i)
            {
                landmarks[i] = new LandmarkAnimation 
                {
                    X = new AnimationCurve(),
                    Y = new AnimationCurve(),
                    Z = new AnimationCurve(),
                    Visibility = new AnimationCurve(),
                };
            }
 
            // The index shifts back by 36 to read from the start of the V15 left-hand array. For
            // example, slot 40 reads old.LeftHandAnimation[4].
            for (int i = 36; i < 57; ++i)
            {
                landmarks[i] = LandmarkAnimation.Upgrade(old.LeftHandAnimation[i - 36]);
            }
            
            
            // The same shift with an offset of 57. Slot 60 reads old.RightHandAnimation[3], and
            // slot 77 reads index 20, the last one required.
            for (int i = 57; i < 78; ++i)
            {
                landmarks[i] = LandmarkAnimation.Upgrade(old.RightHandAnimation[i - 57]);
            }
            
            
            return new EstimatedPoseAnimation
            {
                LandmarksAnimation = landmarks
            };
        }
    }

    /// <summary>
    /// The position-only counterpart of EstimatedPoseAnimation, using the same 78-slot layout.
    /// Unlike that class it carries an Id, which Upgrade preserves.
    /// </summary>
    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public PositionAnimation[] PositionAnimations { get; set; }


        [JetBrains.Annotations.NotNull]
        public static TriangulatedPoseAnimation Upgrade([JetBrains.Annotations.NotNull] V15.TriangulatedPoseAnimation old)
        {
            // The same ranges as EstimatedPoseAnimation.Upgrade: body in 0 to 32, fillers in 33 to
            // 35, left hand in 36 to 56 and right hand in 57 to 77. The V15 array lengths are
            // required in the same way.
            var landmarks = new PositionAnimation[78];
            
            for (int i = 0; i < 33; ++i)
            {
                landmarks[i] = PositionAnimation.Upgrade(old.BodyAnimation[i]);
            }

            // The filler slots get only X, Y and Z curves with no keys, because PositionAnimation
            // has no Visibility curve.
            for (int i = 33; i < 36; ++i)
            {
                landmarks[i] = new PositionAnimation
                {
                    X = new AnimationCurve(),
                    Y = new AnimationCurve(),
                    Z = new AnimationCurve(),
                };
            }
 
            for (int i = 36; i < 57; ++i)
            {
                landmarks[i] = PositionAnimation.Upgrade(old.LeftHandAnimation[i - 36]);
            }
            
            
            // Slot i reads right-hand entry i minus 57. Slot 57 reads entry 0.
            for (int i = 57; i < 78; ++i)
            {
                landmarks[i] = PositionAnimation.Upgrade(old.RightHandAnimation[i - 57]);
            }
            
            
            return new TriangulatedPoseAnimation
            {
                Id = old.Id,
                PositionAnimations = landmarks
            };
        }
    }

    /// <summary>
    /// Metadata for an imported video: file path, timing, size, playback options and camera
    /// calibration, plus optional pose estimates.
    /// </summary>
    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public string Path { get; set; }
        public float Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }

        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }

        [JetBrains.Annotations.CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [JetBrains.Annotations.NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        /// <summary>
        /// Null when no pose estimate exists. Upgrade keeps it null rather than building an empty
        /// 78-slot array.
        /// </summary>
        [JetBrains.Annotations.CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }
        
        public int Rotation { get; set; }
        
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }


        [JetBrains.Annotations.NotNull]
        public static VideoAnimation Upgrade([JetBrains.Annotations.NotNull] V15.VideoAnimation old)
        {
            // The two CanBeNull members are null-checked first and only upgraded when present.
            // ExtrinsicsMatrix is passed to its Upgrade without a check, which matches its NotNull
            // annotation. Every other field is copied as is, including Rotation as a plain int and
            // the two flip flags.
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
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset != null ? IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset) : null,
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap != null ? EstimatedPoseAnimation.Upgrade(old.Mocap) : null,
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }

    /// <summary>
    /// Four parallel arrays, one of doubles and three of bytes, all handed over by reference
    /// without copying or checking their lengths.
    /// </summary>
    public sealed class EstimatedMotion
    {
        [JetBrains.Annotations.NotNull] public double[] Values { get; set; }
        [JetBrains.Annotations.NotNull] public byte[] HasBody { get; set; }
        [JetBrains.Annotations.NotNull] public byte[] HasLeftHand { get; set; }
        [JetBrains.Annotations.NotNull] public byte[] HasRightHand { get; set; }


        [JetBrains.Annotations.NotNull]
        public static EstimatedMotion Upgrade([JetBrains.Annotations.NotNull] V15.EstimatedMotion old)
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
    /// A position track and a rotation track, used by HumanAnimation, FacialAnimation and
    /// TransformAnimation.
    /// </summary>
    public sealed class PoseAnimation
    {
        [JetBrains.Annotations.NotNull] public PositionAnimation Position { get; set; }
        [JetBrains.Annotations.NotNull] public RotationAnimation Rotation { get; set; }


        [JetBrains.Annotations.NotNull]
        public static PoseAnimation Upgrade([JetBrains.Annotations.NotNull] V15.PoseAnimation old)
        {
            // Both halves go through their own Upgrade. The old pose must have non-null Position
            // and Rotation.
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    /// <summary>
    /// Four curves per landmark. Unity's AnimationCurve is a class, so Upgrade shares the curve
    /// objects, and adding keys to a V16 curve also changes the V15 one.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [JetBrains.Annotations.NotNull] public AnimationCurve X { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve Y { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve Z { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve Visibility { get; set; }


        [JetBrains.Annotations.NotNull]
        public static LandmarkAnimation Upgrade([JetBrains.Annotations.NotNull] V15.LandmarkAnimation old)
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

    /// <summary>
    /// Three position curves, shared by reference with the V15 object exactly as in
    /// LandmarkAnimation.
    /// </summary>
    public sealed class PositionAnimation
    {
        [JetBrains.Annotations.NotNull] public AnimationCurve X { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve Y { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve Z { get; set; }


        [JetBrains.Annotations.NotNull]
        public static PositionAnimation Upgrade([JetBrains.Annotations.NotNull] V15.PositionAnimation old)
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
    /// Four curves with components X, Y, Z and W, copied by reference with no normalisation step.
    /// </summary>
    public sealed class RotationAnimation
    {
        [JetBrains.Annotations.NotNull] public AnimationCurve X { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve Y { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve Z { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve W { get; set; }


        [JetBrains.Annotations.NotNull]
        public static RotationAnimation Upgrade([JetBrains.Annotations.NotNull] V15.RotationAnimation old)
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
    /// The editing timeline: an ordered track list, a playhead time and an optional In and Out
    /// range.
    /// </summary>
    public sealed class Timeline
    {
        [JetBrains.Annotations.NotNull]
        public List<Track> Tracks { get; set; }

        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }


        [JetBrains.Annotations.NotNull]
        public static Timeline Upgrade([JetBrains.Annotations.NotNull] V15.Timeline old)
        {
            // Tracks are rebuilt with Select and ToList, so track order is kept and each Track is
            // a new object. old.Tracks must not be null.
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }

    /// <summary>
    /// A named lane of clips with three display and editing flags.
    /// </summary>
    public sealed class Track
    {
        [JetBrains.Annotations.NotNull] public string Name { get; set; }
        [JetBrains.Annotations.NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }


        [JetBrains.Annotations.NotNull]
        public static Track Upgrade([JetBrains.Annotations.NotNull] V15.Track old)
        {
            // The Clips list is rebuilt in order through Clip.Upgrade. The flags copy unchanged.
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible
            };
        }
    }

    /// <summary>
    /// A placed piece of a take on a track. TakeReferenceId points back to a Take by id, and the
    /// crop values and filter lists describe how that take is processed.
    /// </summary>
    public sealed class Clip
    {
        public int Id { get; set; }
        [JetBrains.Annotations.NotNull] public string Name { get; set; }
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [JetBrains.Annotations.NotNull] public RecordingSettings RecordingSettings { get; set; }
        [JetBrains.Annotations.NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [JetBrains.Annotations.NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [JetBrains.Annotations.NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [JetBrains.Annotations.NotNull]  public List<OneEuroFilter> OneEuroFilters { get; set; }
        [JetBrains.Annotations.NotNull]  public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        public int TakeReferenceId { get; set; }
        [JetBrains.Annotations.CanBeNull]  public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }
        [JetBrains.Annotations.NotNull]  public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }
        
        
        [JetBrains.Annotations.NotNull]
        public static Clip Upgrade([JetBrains.Annotations.NotNull] V15.Clip old)
        {
            // Each filter list becomes a new list of newly upgraded filters, keeping its count and
            // order, so all five V15 lists must be non-null. AnimationBundleSample is optional and
            // upgraded only when present. GroupIds is assigned without rebuilding, so it stays
            // shared with the V15 clip.
            return new Clip
            {
                Id = old.Id,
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
                AnimationBundleSample = old.AnimationBundleSample != null ? AnimationBundle.Upgrade(old.AnimationBundleSample) : null,
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,
                IsPose = old.IsPose
            };
        }
    }
    
    public sealed class KeyframeReductionFilter
    {
        /// <summary>
        /// Carried across unchanged. Upgrade checks no range.
        /// </summary>
        public float ReductionAmount { get; set; }


        [JetBrains.Annotations.NotNull]
        public static KeyframeReductionFilter Upgrade([JetBrains.Annotations.NotNull] V15.KeyframeReductionFilter old)
        {
            return new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
        }
    }

    /// <summary>
    /// Has no settings of its own. Upgrade still returns a new empty object per V15 entry, so the
    /// number of lip-sync filters on a clip stays the same.
    /// </summary>
    public sealed class LipSyncFilter
    {
        [JetBrains.Annotations.NotNull]
        public static LipSyncFilter Upgrade([JetBrains.Annotations.NotNull] V15.LipSyncFilter old)
        {
            return new LipSyncFilter
            {

            };
        }
    }

    public sealed class MedianFilter
    {
        /// <summary>
        /// Unsigned, so a negative window size can never be stored. The value is copied without
        /// checking for zero.
        /// </summary>
        public uint WindowSize { get; set; }


        [JetBrains.Annotations.NotNull]
        public static MedianFilter Upgrade([JetBrains.Annotations.NotNull] V15.MedianFilter old)
        {
            return new MedianFilter
            {
                WindowSize = old.WindowSize
            };
        }
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }


        [JetBrains.Annotations.NotNull]
        public static OneEuroFilter Upgrade([JetBrains.Annotations.NotNull] V15.OneEuroFilter old)
        {
            // BodyPart is cast by its underlying integer, not by member name. A V15 value of 1
            // maps to whichever V16 BodyPart has the value 1, and a value with no matching member
            // is still stored without error. The four float parameters copy unchanged.
            return new OneEuroFilter
            {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
        }
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }


        [JetBrains.Annotations.NotNull]
        public static RemoveFootSlidingFilter Upgrade([JetBrains.Annotations.NotNull] V15.RemoveFootSlidingFilter old)
        {
            // Both values copy unchanged. Neither a sign nor a range is checked.
            return new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
        }
    }
}

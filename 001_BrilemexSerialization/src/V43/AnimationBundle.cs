/*
 * Defines the V43 shape of each part of a take's animation data and converts the matching V42
 * object into it. AnimationBundle.Upgrade is the root: it calls the Upgrade of each nested type,
 * which in turn calls PoseAnimation, PositionAnimation, RotationAnimation and FrameRate upgrades.
 * Optional parts stay null when the V42 part is null, and lists of intervals are rebuilt element
 * by element. Arrays, pose lists, curves and audio clips are assigned rather than cloned, so the
 * V42 and V43 trees share those objects. Enums are converted by casting their numeric value.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43 {
    /// <summary>
    /// A pair of integer bounds; Upgrade copies From and To unchanged, so the values keep whatever
    /// order and meaning they had in V42.
    /// </summary>
    public sealed class Interval {
        public int From { get; set; }
        public int To { get; set; }
        
        [NotNull]
        public static Interval Upgrade([NotNull] Serialization.V42.Interval old) {
            return new Interval {
                From = old.From,
                To = old.To,
            };
        }
    }

    /// <summary>
    /// Upgrade copies the two flags and assigns the same HumanBones array, so the V42 and V43
    /// objects share one array and a write through either is seen by both.
    /// </summary>
    public sealed class RecordingSettings {
        public bool Audio { get; set; }
        public bool Facial { get; set; }
        [NotNull] public bool[] HumanBones { get; set; }
        
        [NotNull]
        public static RecordingSettings Upgrade([NotNull] Serialization.V42.RecordingSettings old) {
            return new RecordingSettings {
                Facial = old.Facial,
                Audio = old.Audio,
                HumanBones = old.HumanBones,
            };
        }
    }

    /// <summary>
    /// Holds every kind of track a take can carry; each CanBeNull part may be null, while the four
    /// Has* interval lists are required but may be empty.
    /// </summary>
    public sealed class AnimationBundle {
        [CanBeNull] public AudioClipAnimation Audio { get; set; }
        [CanBeNull] public HumanAnimation CleanBody { get; set; }
        [CanBeNull] public List<FootContact> FootContacts { get; set; }
        [NotNull] public List<Interval> HasCleanedBody { get; set; }
        [NotNull] public List<Interval> HasSmoothedBody { get; set; }
        [NotNull] public List<Interval> HasSmoothedFace { get; set; }
        [NotNull] public List<Interval> HasSmoothedFingers { get; set; }
        public bool HasWristTracking { get; set; }
        [CanBeNull] public LipSyncAnimation LipSync { get; set; }
        [CanBeNull] public BodyPoses NoisyBody { get; set; }
        [CanBeNull] public FingerPoses NoisyFingers { get; set; }
        [CanBeNull] public FaceAnimation SmoothedFace { get; set; }
        [CanBeNull] public HumanAnimation SmoothedHuman { get; set; }
        [CanBeNull] public VideoAnimation Video { get; set; }
        
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] Serialization.V42.AnimationBundle old) {
            // Each optional part gets an explicit null check so an absent V42 part stays null. The
            // Has* lists go straight into Select, which throws ArgumentNullException if one of
            // them is null, whereas FootContacts uses ?. and so passes null through. Each
            // Select(...).ToList() builds a new list in the same order, e.g. two V42 intervals
            // give a list of two new V43 Interval objects.
            return new AnimationBundle {
                Video = old.Video == null ? null : VideoAnimation.Upgrade(old.Video),
                Audio = old.Audio == null ? null : AudioClipAnimation.Upgrade(old.Audio),
                NoisyBody = old.NoisyBody == null ? null : BodyPoses.Upgrade(old.NoisyBody),
                NoisyFingers = old.NoisyFingers == null ? null : FingerPoses.Upgrade(old.NoisyFingers),
                HasWristTracking = old.HasWristTracking,
                HasSmoothedBody = old.HasSmoothedBody.Select(Interval.Upgrade).ToList(),
                HasSmoothedFingers = old.HasSmoothedFingers.Select(Interval.Upgrade).ToList(),
                HasSmoothedFace = old.HasSmoothedFace.Select(Interval.Upgrade).ToList(),
                SmoothedHuman = old.SmoothedHuman == null ? null : HumanAnimation.Upgrade(old.SmoothedHuman),
                SmoothedFace = old.SmoothedFace == null ? null : FaceAnimation.Upgrade(old.SmoothedFace),
                LipSync = old.LipSync == null ? null : LipSyncAnimation.Upgrade(old.LipSync),
                HasCleanedBody = old.HasCleanedBody.Select(Interval.Upgrade).ToList(),
                CleanBody = old.CleanBody == null ? null : HumanAnimation.Upgrade(old.CleanBody),
                FootContacts = old.FootContacts?.Select(FootContact.Upgrade).ToList(),
            };
        }
    }

    /// <summary>
    /// Each pose pairs an int with a Vector4 array; Upgrade rebuilds only the frame rate and hands
    /// over the very same list, so its tuples and arrays are shared with the V42 object.
    /// </summary>
    public sealed class BodyPoses {
        [NotNull] public FrameRate FrameRate { get; set; }
        [NotNull] public List<(int Item1, UnityEngine.Vector4[] Item2)> Poses { get; set; }

        [CanBeNull]
        public static BodyPoses Upgrade([NotNull] V42.BodyPoses old) {
            return new BodyPoses {
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                // we don't need to copy because nothing from this instance is reused, so simple assignment works
                Poses = old.Poses,
            };
        }
    }

    public sealed class FingerPoses {
        [NotNull] public FrameRate FrameRate { get; set; }
        [NotNull] public List<(int Item1, IsohandPose Item2, IsohandPose Item3)> Poses { get; set; }
        
        /// <summary>
        /// Unlike BodyPoses, the list is rebuilt: each tuple keeps its int and gets two freshly
        /// upgraded IsohandPose objects, though their Rotations arrays stay shared. An empty V42
        /// list gives an empty V43 list.
        /// </summary>
        [NotNull]
        public static FingerPoses Upgrade([NotNull] V42.FingerPoses old) {
            return new FingerPoses {
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                Poses = old.Poses.Select(p => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3))).ToList(),
            };
        }
    }

    /// <summary>
    /// IsValid is copied as is, and nothing here checks how many entries Rotations holds.
    /// </summary>
    public sealed class IsohandPose {
        public bool IsValid { get; set; }
        [NotNull] public UnityEngine.Quaternion[] Rotations { get; set; }
        
        [NotNull]
        public static IsohandPose Upgrade([NotNull] V42.IsohandPose old) {
            return new IsohandPose {
                IsValid = old.IsValid,
                // we don't need to copy because nothing from this instance is reused, so simple assignment works
                Rotations = old.Rotations,
            };
        }
    }

    /// <summary>
    /// Five independent floats copied field by field, so the order of the assignments has no
    /// effect.
    /// </summary>
    public sealed class FootContact {
        public float LeftFoot { get; set; }
        public float LeftToes { get; set; }
        public float RightFoot { get; set; }
        public float RightToes { get; set; }
        public float Time { get; set; }

        public static FootContact Upgrade(V42.FootContact old) {
            return new FootContact {
                Time = old.Time,
                LeftFoot = old.LeftFoot,
                LeftToes = old.LeftToes,
                RightFoot = old.RightFoot,
                RightToes = old.RightToes,
            };
        }
    }

    /// <summary>
    /// The Muscles array is shared with old, while each of the five PoseAnimation parts is rebuilt
    /// through PoseAnimation.Upgrade, which wraps the same curves in new position and rotation
    /// objects.
    /// </summary>
    public sealed class HumanAnimation {
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public UnityEngine.AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V42.HumanAnimation old) {
            return new HumanAnimation {
                // we don't need to copy because nothing from this instance is reused, so simple assignment works
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body),
                LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
                RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                LeftHand = PoseAnimation.Upgrade(old.LeftHand),
                RightHand = PoseAnimation.Upgrade(old.RightHand),
            };
        }
    }

    public sealed class FaceAnimation {
        [NotNull] public Dictionary<FaceBlendShape, UnityEngine.AnimationCurve> BlendShapes { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FaceAnimation Upgrade([NotNull] V42.FaceAnimation old) {
            return new FaceAnimation {
                BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key, k => k.Value),
                HeadPose = PoseAnimation.Upgrade(old.HeadPose),
                CameraPose = PoseAnimation.Upgrade(old.CameraPose),
                LeftEye = RotationAnimation.Upgrade(old.LeftEye),
                RightEye = RotationAnimation.Upgrade(old.RightEye),
            };
        }
    }

    public sealed class AudioClipAnimation {
        [NotNull] public UnityEngine.AudioClip AudioClip { get; set; }
        
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V42.AudioClipAnimation old) {
            return new AudioClipAnimation {
                // we don't need to copy because nothing from this instance is reused, so simple assignment works
                AudioClip = old.AudioClip,
            };
        }
    }

    public sealed class LipSyncAnimation {
        [NotNull] public Dictionary<FaceBlendShape, UnityEngine.AnimationCurve> BlendShapes { get; set; }
        
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V42.LipSyncAnimation old) {
            return new LipSyncAnimation {
                BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key, k => k.Value),
            };
        }
    }

    public sealed class VideoAnimation {
        public VideoCalibrationStatus CalibrationStatus { get; set; }
        public int Duration { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [NotNull] public FrameRate FrameRate { get; set; }
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
        [CanBeNull] public BodyPoses Mocap { get; set; }
        public bool Muted { get; set; }
        public int OriginalHeight { get; set; }
        public int OriginalWidth { get; set; }
        [NotNull] public string Path { get; set; }
        public int ResolutionIndex { get; set; }
        public int SyncOffset { get; set; }
        public VideoTransformation Transformation { get; set; }
        
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V42.VideoAnimation old) {
            // V42 Width and Height land in OriginalWidth and OriginalHeight. Mocap reuses
            // BodyPoses.Upgrade, so its pose list is shared like any other BodyPoses.
            // Transformation and CalibrationStatus are cast by numeric value with no range check.
            return new VideoAnimation {
                Path = old.Path,
                Duration = old.Duration,
                OriginalWidth = old.Width,
                OriginalHeight = old.Height,
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                ExtrinsicsMatrix = V43.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                IntrinsicMatrix = V43.IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
                Transformation = (VideoTransformation) old.Transformation,
                CalibrationStatus = (VideoCalibrationStatus) old.CalibrationStatus,
            };
        }
    }

    public sealed class PoseAnimation {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }
        
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V42.PoseAnimation old) {
            return new PoseAnimation {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation),
            };
        }
    }

    public sealed class PositionAnimation {
        public CoordinateSystem System { get; set; }
        public PositionUnit Unit { get; set; }
        [NotNull] public UnityEngine.AnimationCurve X { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Z { get; set; }
        
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V42.PositionAnimation old) {
            // Unit and System are cast by underlying number, so the meaning survives only while
            // the V43 enums keep the V42 numbering; X, Y and Z are the same curve objects.
            return new PositionAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Unit = (PositionUnit) old.Unit,
                System = (CoordinateSystem) old.System,
            };
        }
    }

    public sealed class RotationAnimation {
        [NotNull] public UnityEngine.AnimationCurve W { get; set; }
        [NotNull] public UnityEngine.AnimationCurve X { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull] public UnityEngine.AnimationCurve Z { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V42.RotationAnimation old) {
            // The four quaternion component curves are assigned, not cloned, so editing a key on a
            // V43 curve also changes the V42 curve.
            return new RotationAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W,
            };
        }
    }
}

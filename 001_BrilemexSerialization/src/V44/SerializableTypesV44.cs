/*
 * Rebuilds a deserialized V43 project as a V44 object graph, one static Upgrade per type, each
 * building a fresh object from its V43 counterpart. SerializedProject.Upgrade is the entry point:
 * it calls the Upgrade of each member, and those call the Upgrade of their own children, so the
 * whole tree is converted in one recursive pass with no shared state. Members marked CanBeNull are
 * null-checked before they are upgraded, while the required lists are enumerated directly.
 * Scalars, enums and arrays mostly pass through unchanged, and enums are converted by numeric
 * cast.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Bone = UnityEngine.HumanBodyBones;

namespace Brilemex.Serialization.V44
{
    /// <summary>
    /// Root of the V44 graph; every other type here is reached from it through Brilemexs, Takes,
    /// the texture lists or the light.
    /// </summary>
    public sealed class SerializedProject
    {
        [CanBeNull]
        public SerializableDirectionalLight DirectionalLight { get; set; }
        [NotNull]
        public FrameRate FrameRate { get; set; }
        [NotNull]
        public string LastSavedByApplicationName { get; set; }
        [NotNull]
        public string LastSavedTimestamp { get; set; }
        [NotNull]
        public List<Brilemex> Brilemexs { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        public int NextPrimeColor { get; set; }
        [NotNull]
        public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull]
        public List<Take> Takes { get; set; }
        [NotNull]
        public Timeline Timeline { get; set; }
        [NotNull]
        public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        /// <summary>
        /// A null DirectionalLight stays null. Each list (Brilemexs, Takes, SkyboxTextures,
        /// TwoDimensionalTexture) is mapped element by element into a new List, keeping order: a
        /// V43 project with 3 takes yields 3 V44 takes in the same positions. A null V43 list makes
        /// Select throw ArgumentNullException rather than give an empty list.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V43.SerializedProject old)
        {
            return new SerializedProject
            {
                DirectionalLight = old.DirectionalLight != null ? SerializableDirectionalLight.Upgrade(old.DirectionalLight) : null,
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(Serialization.V44.MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(Serialization.V44.MeshFromTexture.Upgrade).ToList(),
                NextPrimeColor = old.NextPrimeColor
            };
        }
    }

    /// <summary>
    /// Brilemexs are matched to takes by Id. Ids are copied unchanged so take references still
    /// resolve after the upgrade.
    /// </summary>
    public sealed class Brilemex
    {
        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        public int ColorIndex { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        public int Id { get; set; }
        [NotNull]
        public EyeRemapValues LeftEyeRemapValues { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull]
        public string Path { get; set; }
        [NotNull]
        public EyeRemapValues RightEyeRemapValues { get; set; }
        [NotNull]
        public string UserName { get; set; }

        /// <summary>
        /// ModelType is cast by its integer value, so a stored 2 becomes whichever
        /// BrilemexModelType member has value 2, and a number with no matching member is kept
        /// without error. Each eye gets its own EyeRemapValues, and the blend-shape remapping list
        /// is rebuilt entry by entry.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V43.Brilemex old)
        {
            return new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
                ColorIndex = old.ColorIndex
            };
        }
    }

    public sealed class EyeRemapValues
    {
        public float MaxHorizontal { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MinVertical { get; set; }

        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] V43.EyeRemapValues old)
        {
            // The four bounds are copied as they are; nothing checks that a minimum lies below its
            // maximum.
            return new EyeRemapValues {MinVertical = old.MinVertical, MaxVertical = old.MaxVertical, MinHorizontal = old.MinHorizontal, MaxHorizontal = old.MaxHorizontal};
        }
    }

    public sealed class RemappingBlendShapeApple
    {
        public FaceBlendShape AppleName { get; set; }
        public float MaxRemapping { get; set; }
        public float MinRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V43.RemappingBlendShapeApple old)
        {
            // AppleName is cast by number into FaceBlendShape, so the names survive only while
            // both enums give each shape the same underlying value.
            return new RemappingBlendShapeApple {AppleName = (FaceBlendShape) old.AppleName, MinRemapping = old.MinRemapping, MaxRemapping = old.MaxRemapping};
        }
    }

    public sealed class Take
    {
        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        public float CurrentTime { get; set; }
        public int Id { get; set; }
        public int? In { get; set; }
        public bool IsPose { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull]
        public string Name { get; set; }
        public int? Out { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V43.Take old)
        {
            // In, Out, BrilemexId and CalibrationTakeReferenceId are nullable ints copied
            // directly, so a missing bound or reference stays null instead of turning into 0.
            return new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                IsPose = old.IsPose
            };
        }
    }

    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V43.Interval old)
        {
            // Both ends are copied without any ordering check, so an interval with From greater
            // than To passes through unchanged.
            return new Interval {From = old.From, To = old.To};
        }
    }

    public sealed class RecordingSettings
    {
        public bool Audio { get; set; }
        public bool Facial { get; set; }
        [NotNull]
        public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V43.RecordingSettings old)
        {
            // The array returned by old.HumanBones is assigned without being cloned here, so the
            // old and new settings hold the same array and a write through either shows in both.
            return new RecordingSettings {Facial = old.Facial, Audio = old.Audio, HumanBones = old.HumanBones};
        }
    }

    public sealed class AnimationBundle
    {
        [CanBeNull]
        public AudioClipAnimation Audio { get; set; }
        [CanBeNull]
        public HumanAnimation CleanBody { get; set; }
        [CanBeNull]
        public List<FootContact> FootContacts { get; set; }
        [NotNull]
        public List<Interval> HasCleanedBody { get; set; }
        [NotNull]
        public List<Interval> HasSmoothedBody { get; set; }
        [NotNull]
        public List<Interval> HasSmoothedFace { get; set; }
        [NotNull]
        public List<Interval> HasSmoothedFingers { get; set; }
        public bool HasWristTracking { get; set; }
        [CanBeNull]
        public LipSyncAnimation LipSync { get; set; }
        [CanBeNull]
        public BodyPoses NoisyBody { get; set; }
        [CanBeNull]
        public FingerPoses NoisyFingers { get; set; }
        [CanBeNull]
        public FaceAnimation SmoothedFace { get; set; }
        [CanBeNull]
        public HumanAnimation SmoothedHuman { get; set; }
        [CanBeNull]
        public VideoAnimation Video { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V43.AnimationBundle old)
        {
            // Each optional part is upgraded only when present, and a null part stays null. The
            // four Has... interval lists are required and mapped element by element. The
            // assignments are independent of each other, so their order does not matter.
            var anim = new AnimationBundle();
            anim.Video = old.Video != null ? VideoAnimation.Upgrade(old.Video) : null;
            anim.Audio = old.Audio != null ? AudioClipAnimation.Upgrade(old.Audio) : null;
            anim.NoisyBody = old.NoisyBody != null ? BodyPoses.Upgrade(old.NoisyBody) : null;
            anim.NoisyFingers = old.NoisyFingers != null ? FingerPoses.Upgrade(old.NoisyFingers) : null;
            anim.HasWristTracking = old.HasWristTracking;
            anim.HasSmoothedBody = old.HasSmoothedBody.Select(Interval.Upgrade).ToList();
            anim.HasSmoothedFingers = old.HasSmoothedFingers.Select(Interval.Upgrade).ToList();
            anim.HasSmoothedFace = old.HasSmoothedFace.Select(Interval.Upgrade).ToList();
            // SmoothedHuman and CleanBody go through the same HumanAnimation.Upgrade, each on its
            // own V43 instance.
            anim.SmoothedHuman = old.SmoothedHuman != null ? HumanAnimation.Upgrade(old.SmoothedHuman) : null;
            anim.SmoothedFace = old.SmoothedFace != null ? FaceAnimation.Upgrade(old.SmoothedFace) : null;
            anim.LipSync = old.LipSync != null ? LipSyncAnimation.Upgrade(old.LipSync) : null;
            anim.HasCleanedBody = old.HasCleanedBody.Select(Interval.Upgrade).ToList();
            anim.CleanBody = old.CleanBody != null ? HumanAnimation.Upgrade(old.CleanBody) : null;
            // FootContacts uses the null-conditional operator, so a null V43 list gives a null V44
            // list instead of throwing as the interval lists would.
            anim.FootContacts = old.FootContacts?.Select(FootContact.Upgrade).ToList();
            return anim;
        }
    }

    public sealed class BodyPoses
    {
        [NotNull]
        public FrameRate FrameRate { get; set; }
        [NotNull]
        public List<(int frame, Vector4[] pose)> Poses { get; set; }

        [CanBeNull]
        public static BodyPoses Upgrade([NotNull] V43.BodyPoses old)
        {
            // Only FrameRate is rebuilt. The list of (frame, Vector4[]) tuples is assigned without
            // being copied, so the old and new objects share the list and its arrays.
            return new BodyPoses { FrameRate = FrameRate.Upgrade(old.FrameRate), Poses = old.Poses };
        }
    }

    public sealed class FingerPoses
    {
        [NotNull]
        public FrameRate FrameRate { get; set; }
        [NotNull]
        public List<(int frame, IsohandPose left, IsohandPose right)> Poses { get; set; }

        [NotNull]
        public static FingerPoses Upgrade([NotNull] V43.FingerPoses old)
        {
            // Unlike BodyPoses, the list is rebuilt: each tuple keeps its frame number from Item1
            // and upgrades both hand poses. A 100-entry list gives a new 100-entry list holding
            // 200 new IsohandPose objects.
            return new FingerPoses {FrameRate = FrameRate.Upgrade(old.FrameRate), Poses = old.Poses.Select(p => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3))).ToList()};
        }
    }

    public sealed class IsohandPose
    {
        public bool IsValid { get; set; }
        [NotNull]
        public Quaternion[] Rotations { get; set; }

        [NotNull]
        public static IsohandPose Upgrade([NotNull] V43.IsohandPose old)
        {
            // The Rotations array is assigned without being cloned here, so both versions
            // reference the same quaternions.
            return new IsohandPose {IsValid = old.IsValid, Rotations = old.Rotations};
        }
    }

    public sealed class FootContact
    {
        public float LeftFoot { get; set; }
        public float LeftToes { get; set; }
        public float RightFoot { get; set; }
        public float RightToes { get; set; }
        public float Time { get; set; }

        /// <summary>
        /// Reached through Select in AnimationBundle.Upgrade; a null element would throw
        /// NullReferenceException as soon as old.Time is read.
        /// </summary>
        public static FootContact Upgrade(V43.FootContact old)
        {
            return new FootContact {Time = old.Time, LeftFoot = old.LeftFoot, LeftToes = old.LeftToes, RightFoot = old.RightFoot, RightToes = old.RightToes};
        }
    }

    public sealed class HumanAnimation
    {
        [NotNull]
        public PoseAnimation Body { get; set; }
        [NotNull]
        public PoseAnimation LeftFoot { get; set; }
        [NotNull]
        public PoseAnimation LeftHand { get; set; }
        [NotNull]
        public AnimationCurve[] Muscles { get; set; }
        [NotNull]
        public PoseAnimation RightFoot { get; set; }
        [NotNull]
        public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V43.HumanAnimation old)
        {
            // The Muscles curve array is assigned without being cloned. Each of the five
            // PoseAnimation members is upgraded with no null check, so all five must be set on the
            // V43 object.
            return new HumanAnimation {Muscles = old.Muscles, Body = PoseAnimation.Upgrade(old.Body), LeftFoot = PoseAnimation.Upgrade(old.LeftFoot), RightFoot = PoseAnimation.Upgrade(old.RightFoot), LeftHand = PoseAnimation.Upgrade(old.LeftHand), RightHand = PoseAnimation.Upgrade(old.RightHand)};
        }
    }
}

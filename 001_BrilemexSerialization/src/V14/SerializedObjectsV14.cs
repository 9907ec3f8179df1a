/*
 * Defines the V14 shapes of a saved project and converts a V13 project into them.
 * SerializedProject.Upgrade is the entry point. It rebuilds each top-level list by running every
 * element through the matching type's static Upgrade. Those methods upgrade nested objects the
 * same way, such as a take's recording settings, animation bundle and intervals, or a character
 * setup's blend shape remapping and eye values. Scalar fields and ids are copied unchanged, so
 * objects that refer to each other by id still match after conversion.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V14
{
    /// <summary>
    /// The NotNull annotations state a contract that lists and nested objects are present, empty
    /// rather than null; they are not enforced at runtime.
    /// </summary>
    public sealed class SerializedProject
    {
        [NotNull] public List<HumanAnimation> HumanAnimations        { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations      { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations    { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations{ get; set; }
        [NotNull] public List<TransformAnimation> TransformAnimations{ get; set; }
        [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations   { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations        { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes            { get; set; }
        [NotNull] public Timeline Timeline { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V13.SerializedProject old)
        {
            // Each Select(...).ToList() throws ArgumentNullException if the matching V13 list is
            // null. An empty list gives an empty list, and element order is kept, so three V13
            // takes become three upgraded takes in the same positions.
            return new SerializedProject
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                TransformAnimations = old.TransformAnimations.Select(TransformAnimation.Upgrade).ToList(),
                TriangulatedPoseAnimations = old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline)
            };
        }
    }

    /// <summary>
    /// A character setup. Its Id is what BrilemexId on takes and clips refers to.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public Vector3 FootOffset { get; set; }
        public Quaternion RotationOffset { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        /// <summary>
        /// Has no V13 field of its own to read; Upgrade fills it from Path.
        /// </summary>
        [NotNull] public string UserName { get; set; }
        
        public static Brilemex Upgrade([NotNull] V13.Brilemex old)
        {
            // Vector3 and Quaternion are structs, so FootOffset and RotationOffset are value
            // copies. PoseOffsets takes whatever dictionary the V13 getter returns, without
            // rebuilding it, unlike the remapping list, which is rebuilt entry by entry.
            return new Brilemex
            {
                Id = old.Id,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset,
                AppleNameToBlendShapeRemapping = 
                    old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.Path // just embed path as user name for now
            };
        }
    }

    public sealed class EyeRemapValues
    {
        /// <summary>
        /// The Min/Max pairs are copied as given; nothing here checks that a minimum is not above
        /// its maximum.
        /// </summary>
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Field-by-field copy; a null old throws NullReferenceException at the first property
        /// read.
        /// </summary>
        public static EyeRemapValues Upgrade(V13.EyeRemapValues old)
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
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }
        
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V13.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }
    
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        public TakeVideoAnimationType? TakeVideoAnimationType { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V13.Take old)
        {
            // Id, BrilemexId and CalibrationTakeReferenceId are copied unchanged, so references to
            // this take and from it still resolve. TakeVideoAnimationType is cast between the two
            // enum types by underlying number, so a V13 value of 2 becomes the V14 member whose
            // value is 2. The null check is needed because casting a null nullable value to a
            // non-nullable type throws InvalidOperationException. HumanMotionFromMocap gets one
            // new Interval per old one, in the same order.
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
                TakeVideoAnimationType = old.TakeVideoAnimationType == null ? (TakeVideoAnimationType?) null : (TakeVideoAnimationType)old.TakeVideoAnimationType,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose
            };
        }
    }
    
    /// <summary>
    /// Start and End are copied unchanged with no check that Start is not after End, so an inverted
    /// interval survives the upgrade.
    /// </summary>
    public sealed class Interval
    {
        public float Start { get; set; }

        public float End { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V13.Interval old)
        {
            return new Interval
            {
                Start = old.Start,
                End = old.End
            };
        }
    }
}

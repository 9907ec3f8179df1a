/*
 * Defines the V29 Brilemex, take, recording and animation records, each with a static Upgrade that
 * builds a new V29 object from its V28 counterpart. Scalars and ids are copied unchanged, nested
 * records go through their own type's Upgrade, and lists of records are rebuilt element by element
 * with Select and ToList, keeping order and count. Some lists, arrays and Unity objects are
 * instead assigned straight from the old object, so the two versions share them after the upgrade.
 * Each Upgrade reads its argument's members at once, so a null argument throws
 * NullReferenceException, and a null source list given to Select throws ArgumentNullException.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using BlendShape = System.ValueTuple<string, UnityEngine.AnimationCurve>;

namespace Brilemex.Serialization.V29
{
    /// <summary>
    /// Per-Brilemex settings keyed by Id: a model type, a path, per-name blend-shape remap ranges,
    /// one set of eye ranges for each eye, Vector3 offsets keyed by Unity's HumanBodyBones, a
    /// T-pose flag and a user name.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        /// <summary>
        /// A bone with no entry has no offset stored, and reading it through the indexer throws
        /// KeyNotFoundException, so lookups need TryGetValue or ContainsKey.
        /// </summary>
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }
        
        /// <summary>
        /// PoseOffsets is assigned by reference, so the old and new Brilemex share one
        /// dictionary; changes made through either are seen by both.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V28.Brilemex old)
        {
            return new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
            };
        }
    }

    /// <summary>
    /// One eye's vertical and horizontal bounds; Brilemex holds a separate instance per eye.
    /// Upgrade copies the four floats as they are, without checking that each Min is below its Max.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }
        
        public static EyeRemapValues Upgrade(V28.EyeRemapValues old)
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
    /// A min/max remap pair for the blend shape named by AppleName, copied field by field on
    /// upgrade.
    /// </summary>
    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }
        
        [NotNull] public static RemappingBlendShapeApple Upgrade([NotNull] V28.RemappingBlendShapeApple old)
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
    /// In, Out, BrilemexId and CalibrationTakeReferenceId are nullable, and Upgrade passes a null
    /// through as null rather than filling in a default.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        public bool IsPose { get; set; }

        [NotNull] public static Take Upgrade([NotNull] V28.Take old)
        {
            // RecordingSettings and AnimationBundle get new wrapper objects, but their Upgrade
            // methods hand over the old HumanBones array and VideoAnimationIds list by reference;
            // HumanMotionFromMocap, by contrast, is rebuilt with new Interval objects, so edits to
            // it do not reach the V28 take.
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
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose
            };
        }
    }

    /// <summary>
    /// A From/To pair of ints; Upgrade copies both without checking that From is at most To.
    /// </summary>
    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }

        [NotNull] public static Interval Upgrade([NotNull] V28.Interval old)
        {
            return new Interval
            {
                From = old.From,
                To = old.To
            };
        }
    }
    
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        /// <summary>
        /// Upgrade assigns the V28 array itself, so writing an element through either settings
        /// object changes both.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }
        
        [NotNull] public static RecordingSettings Upgrade([NotNull] V28.RecordingSettings old)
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
    
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? WorldPoseAnimationId { get; set; }
        /// <summary>
        /// Assigned from the V28 bundle's list in Upgrade, so adding or removing an id through
        /// either bundle shows in both; the five nullable ids are copied with null kept as null.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }
        
        [NotNull] public static AnimationBundle Upgrade([NotNull] V28.AnimationBundle old)
        {
			return new AnimationBundle
			{
				HumanAnimationId = old.HumanAnimationId,
				FacialAnimationId = old.FacialAnimationId,
				LipSyncAnimationId = old.LipSyncAnimationId,
				AudioClipAnimationId = old.AudioClipAnimationId,
				WorldPoseAnimationId = old.WorldPoseAnimationId,
				VideoAnimationIds = old.VideoAnimationIds,
			};
        }
    }
    
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade carries over the V28 array itself, so the array and its curves are shared
        /// between versions, while the five PoseAnimation members are each rebuilt through
        /// PoseAnimation.Upgrade.
        /// </summary>
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }
        
        [NotNull] public static HumanAnimation Upgrade([NotNull] V28.HumanAnimation old)
        {
            return new HumanAnimation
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
    }

    public sealed class FacialAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// A list of (string, AnimationCurve) tuples via the BlendShape alias; Upgrade assigns the
        /// V28 list itself, so both versions share it. LipSyncAnimation handles its BlendShapes the
        /// same way.
        /// </summary>
        [NotNull] public List<BlendShape> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }
        
        [NotNull] public static FacialAnimation Upgrade([NotNull] V28.FacialAnimation old)
        {
            return new FacialAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                HeadPose = PoseAnimation.Upgrade(old.HeadPose),
                CameraPose = PoseAnimation.Upgrade(old.CameraPose),
                LeftEye = RotationAnimation.Upgrade(old.LeftEye),
                RightEye = RotationAnimation.Upgrade(old.RightEye),
            };
        }
    }
    
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade copies the reference, so the V29 record points at the same Unity AudioClip
        /// object as the V28 one.
        /// </summary>
        [NotNull] public AudioClip AudioClip { get; set; }
        
        [NotNull] public static AudioClipAnimation Upgrade([NotNull] V28.AudioClipAnimation old)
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
        [NotNull] public List<BlendShape> BlendShapes { get; set; }

        [NotNull] public static LipSyncAnimation Upgrade([NotNull] V28.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id, 
                BlendShapes = old.BlendShapes
            };
        }
    }

    public sealed class MocapPoseAnimation
    {
        /// <summary>
        /// With no explicit values, BlazePose is 0 and AldatiaPose is 1; Upgrade maps old values by
        /// these numbers, so reordering or inserting members here would change how V28 values are
        /// read.
        /// </summary>
        public enum TypeDiscriminator
        {
            BlazePose,
            AldatiaPose,
        }
        
        public TypeDiscriminator Type { get; set; }
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }
        
        [NotNull] public static MocapPoseAnimation Upgrade([NotNull] V28.MocapPoseAnimation old)
        {
            // LandmarksAnimation becomes a new array of the same length and order, each element
            // passed through LandmarkAnimation.Upgrade.
            return new MocapPoseAnimation
            {
                Type = (TypeDiscriminator) old.Type,
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }
}

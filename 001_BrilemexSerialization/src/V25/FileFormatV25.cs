/*
 * Defines version 25 of the saved project schema as plain property classes and converts a version
 * 24 project into it. SerializedProject.Upgrade is the entry point. It walks each collection of
 * the old project and calls the matching type's static Upgrade on every element. Those calls in
 * turn upgrade nested parts, for example Take into RecordingSettings and AnimationBundle, and
 * HumanAnimation into PoseAnimation and then PositionAnimation and RotationAnimation. Numbers,
 * flags, strings and Unity structs are copied field by field, while arrays, lists, dictionaries,
 * curves and clips are assigned by reference, so the new graph shares them with the old one. Every
 * Id is carried over unchanged, so id references between records, such as Take.BrilemexId to
 * Brilemex.Id, still match after the upgrade.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V25
{
    /// <summary>
    /// Root of the version 25 project graph, built from a version 24 project only through Upgrade.
    /// </summary>
    public sealed class SerializedProject
    {
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Copied as is by Upgrade, with no recount from the Takes list.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        /// <summary>
        /// The only root member that may be null, and Upgrade keeps a null light as null.
        /// </summary>
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// Each collection is rebuilt with Select and ToList, so the result holds new list
        /// instances with the same count and order as the old ones, and an empty old list gives an
        /// empty new one. A null old list is not checked here, and Select throws
        /// ArgumentNullException on it. Timeline and DirectionalLight are single objects and are
        /// upgraded directly instead of through Select.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V24.SerializedProject old)
        {
            // The property pattern `is { } oldDirectionalLight` matches and binds only a non-null
            // light, so SerializableDirectionalLight.Upgrade never receives null; a missing light
            // yields null in the new project.
            return new SerializedProject()
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                WorldPoseAnimations = old.WorldPoseAnimations.Select(WorldPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = V25.Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight is { } oldDirectionalLight
                    ? SerializableDirectionalLight.Upgrade(oldDirectionalLight)
                    : null,
            };
        }
    }

    /// <summary>
    /// A character in the project, matched from Take.BrilemexId through Id.
    /// </summary>
    public sealed class Brilemex
    {
        /// <summary>
        /// Carried unchanged through Upgrade, so takes that stored this id still find the same
        /// character.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Upgrade converts the old enum by its underlying number, not by member name, so the same
        /// number maps to whatever member holds it in BrilemexModelType.
        /// </summary>
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        public Vector3 FootOffset { get; set; }
        public Vector3 RotationOffset { get; set; }
        public Vector3 PositionOffset { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        /// <summary>
        /// Keyed by bone; Upgrade hands over the old dictionary itself, so edits through either
        /// version change both.
        /// </summary>
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// Scalars and vectors are copied, blend-shape remappings and both eye ranges become new
        /// objects, and PoseOffsets is shared by reference. The member order in the initializer
        /// does not matter because no assignment reads another.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V24.Brilemex old)
        {
            return new Brilemex()
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping
                    .Select(RemappingBlendShapeApple.Upgrade)
                    .ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
                PositionOffset =  old.PositionOffset,
            };
        }
    }

    /// <summary>
    /// Four float bounds per eye, copied one to one with no check that a minimum is below its
    /// maximum.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Reads old without a null check, so a null argument throws NullReferenceException.
        /// </summary>
        public static EyeRemapValues Upgrade(V24.EyeRemapValues old)
        {
            return new EyeRemapValues()
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal,
            };
        }
    }

    /// <summary>
    /// One remapping entry, keyed by AppleName, with its minimum and maximum bounds.
    /// </summary>
    public sealed class RemappingBlendShapeApple
    {
        /// <summary>
        /// Copied as is by Upgrade; duplicate names in the owning list are neither merged nor
        /// rejected.
        /// </summary>
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V24.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple()
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
            };
        }
    }

    /// <summary>
    /// A take groups recording settings, an animation bundle and playback state for one character
    /// slot.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        /// <summary>
        /// Nullable, so a take may have no character id; Upgrade copies a null unchanged.
        /// </summary>
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out are optional and are copied without checking that In is at most Out or within
        /// any duration.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// Nullable id copied unchanged; Upgrade does not check that it matches an existing take.
        /// </summary>
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; }
        /// <summary>
        /// The false initializer only matters when a Take is built without setting IsPose, because
        /// Upgrade always assigns it from the old take.
        /// </summary>
        public bool IsPose { get; set; } = false;

        /// <summary>
        /// RecordingSettings, AnimationBundle and each Interval are rebuilt as new objects, while
        /// strings, numbers and nullable ids are copied directly.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V24.Take old)
        {
            return new Take()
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
                IsPose = old.IsPose,
            };
        }
    }

    /// <summary>
    /// A float range. Upgrade copies From and To without reordering, so From 3 and To 1 stay 3 and
    /// 1.
    /// </summary>
    public sealed class Interval
    {
        public float From { get; set; }
        public float To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V24.Interval old)
        {
            return new Interval()
            {
                From = old.From,
                To = old.To,
            };
        }
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        /// <summary>
        /// Upgrade assigns the old array itself, so its length and entries are shared with the
        /// version 24 object.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V24.RecordingSettings old)
        {
            return new RecordingSettings()
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones,
            };
        }
    }

    /// <summary>
    /// Holds optional ids, one for each kind of animation, plus a list of video animation ids.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? WorldPoseAnimationId { get; set; }
        /// <summary>
        /// Unlike the interval list in Take, this list is not rebuilt: the new bundle holds the
        /// same List instance as the old one.
        /// </summary>
        [NotNull] public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V24.AnimationBundle old)
        {
            return new AnimationBundle()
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

    /// <summary>
    /// Muscle curves plus five pose tracks, for the body, the feet and the hands.
    /// </summary>
    public sealed class HumanAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade shares this array and its AnimationCurve objects with the old animation.
        /// </summary>
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        /// <summary>
        /// Each of the five pose tracks is upgraded separately into its own new PoseAnimation.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V24.HumanAnimation old)
        {
            return new HumanAnimation()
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
        public float Duration { get; set; }
        /// <summary>
        /// A list of named curves. Upgrade shares the same list and tuples with the old animation,
        /// so names are not checked for duplicates or renamed.
        /// </summary>
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        /// <summary>
        /// Eye tracks are upgraded through RotationAnimation, while the two pose tracks go through
        /// PoseAnimation.
        /// </summary>
        [NotNull] public RotationAnimation RightEye { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V24.FacialAnimation old)
        {
            return new FacialAnimation()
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
    }

    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// A Unity AudioClip is a reference type, so Upgrade points to the same clip instead of
        /// copying its samples.
        /// </summary>
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V24.AudioClipAnimation old)
        {
            return new AudioClipAnimation()
            {
                Id = old.Id,
                AudioClip = old.AudioClip,
            };
        }
    }

    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Same named-curve shape as FacialAnimation.BlendShapes, and Upgrade also shares it by
        /// reference.
        /// </summary>
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V24.LipSyncAnimation old)
        {
            return new LipSyncAnimation()
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration,
            };
        }
    }

    public sealed class MocapPoseAnimation
    {
        /// <summary>
        /// Members get the implicit values 0 and 1 in declaration order. Upgrade converts old
        /// values by number, so reordering or inserting members would change how stored values are
        /// read.
        /// </summary>
        public enum TypeDiscriminator
        {
            BlazePose,
            AldatiaPose,
        }

        /// <summary>
        /// Selects which landmark layout LandmarksAnimation follows.
        /// </summary>
        public TypeDiscriminator Type { get; set; }
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        /// <summary>
        /// The landmark array is rebuilt element by element with ToArray, so its length and order
        /// match the old array, while the curves inside each landmark are shared.
        /// </summary>
        [NotNull]
        public static MocapPoseAnimation Upgrade([NotNull] V24.MocapPoseAnimation old)
        {
            return new MocapPoseAnimation()
            {
                Type = (TypeDiscriminator) old.Type,
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            };
        }
    }

    public sealed class WorldPoseAnimation
    {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade rebuilds this array through PositionAnimation.Upgrade, keeping length and order.
        /// </summary>
        [NotNull] public PositionAnimation[] PositionAnimations { get; set; }

        [NotNull]
        public static WorldPoseAnimation Upgrade([NotNull] V24.WorldPoseAnimation old)
        {
            return new WorldPoseAnimation()
            {
                Id = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
            };
        }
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
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// Optional, and Upgrade only calls IntrinsicsCalibrationPreset.Upgrade when the old value
        /// is not null.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        /// <summary>
        /// Required: Upgrade passes the old matrix straight to ExtrinsicsMatrix.Upgrade with no
        /// null check.
        /// </summary>
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        /// <summary>
        /// Optional, with the same null-to-null rule as the calibration preset.
        /// </summary>
        [CanBeNull] public MocapPoseAnimation Mocap { get; set; }
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        /// <summary>
        /// Plain values are copied field by field, while the two optional parts are null-checked
        /// before their own Upgrade runs.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V24.VideoAnimation old)
        {
            return new VideoAnimation()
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
    }

    /// <summary>
    /// Four parallel arrays: one of double values and three byte arrays of presence flags.
    /// </summary>
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        /// <summary>
        /// All four arrays pass by reference, so no lengths are checked or changed.
        /// </summary>
        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V24.EstimatedMotion old)
        {
            return new EstimatedMotion()
            {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand,
            };
        }
    }

    /// <summary>
    /// Pairs a position track with a rotation track, each upgraded into a new object.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V24.PoseAnimation old)
        {
            return new PoseAnimation()
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation),
            };
        }
    }

    /// <summary>
    /// Four curves per landmark, the last one being visibility. Upgrade shares all four curves with
    /// the old landmark.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V24.LandmarkAnimation old)
        {
            return new LandmarkAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility,
            };
        }
    }

    /// <summary>
    /// Three per-axis curves, shared with the old version by Upgrade.
    /// </summary>
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V24.PositionAnimation old)
        {
            return new PositionAnimation()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
            };
        }
    }
}

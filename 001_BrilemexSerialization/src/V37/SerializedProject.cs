/*
 * Holds the V37 shape of a saved project and converts a V36 project into it.
 * SerializedProject.Upgrade is the entry point. It builds a new V37 object field by field and
 * hands each nested value to the matching type's static Upgrade, which upgrades its own children
 * in turn, so the tree is rebuilt from the top down. Lists are rebuilt in the same order with
 * Select and ToList. Strings, the pose-offset dictionary and the bone-flag array are assigned by
 * reference, so they stay shared between the old and new trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V37
{
    public sealed class SerializedProject
    {
        public Rational FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }

        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        
        [CanBeNull]
        public SerializableDirectionalLight DirectionalLight { get; set; }
        
        /// <summary>
        /// Every old list must be non-null, because Select on a null source throws
        /// ArgumentNullException and aborts the whole upgrade. Each new list is a fresh List with
        /// the same count and order as the old one, so adding or removing items later leaves the
        /// V36 object untouched. For DirectionalLight, the property pattern binds a non-null old
        /// light to j and upgrades it, while a null light stays null, matching its CanBeNull
        /// annotation.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] global::Brilemex.Serialization.V36.SerializedProject old) =>
            new SerializedProject()
            {
                FrameRate = Rational.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight is { } j ? SerializableDirectionalLight.Upgrade(j) : null
            };
    }
    
    public sealed class Brilemex
    {
        public int Id { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }

        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }

        /// <summary>
        /// The dictionary is shared with the V36 brilemex, not copied.
        /// </summary>
        [NotNull] public Dictionary<UnityEngine.HumanBodyBones, UnityEngine.Vector3> PoseOffsets { get; set; }

        public bool EnforceTPoseOnImport { get; set; }

        [NotNull] public string UserName { get; set; }
        
        /// <summary>
        /// ModelType is converted by explicit cast, which keeps the numeric value rather than
        /// matching by name, so each old value lands on the V37 member with the same number. Both
        /// eye remap values become new objects through EyeRemapValues.Upgrade, and the
        /// AppleNameToBlendShapeRemapping list is rebuilt entry by entry.
        /// </summary>
        public static Brilemex Upgrade(
            [NotNull] global::Brilemex.Serialization.V36.Brilemex old) => 
            new Brilemex()
            {
                Id = old.Id,
                ModelType = (BrilemexModelType)old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping
                    .Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName
            };
    }

    /// <summary>
    /// Holds vertical and horizontal minimum and maximum bounds. Upgrade copies all four floats
    /// unchanged and does not reorder a pair whose minimum exceeds its maximum.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }
        
        [NotNull]
        public static EyeRemapValues Upgrade(
            [NotNull] global::Brilemex.Serialization.V36.EyeRemapValues old) =>
            new EyeRemapValues()
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
    }

    public sealed class RemappingBlendShapeApple
    {
        public FaceBlendShape AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }
        
        /// <summary>
        /// The V36 name is a string and becomes a FaceBlendShape through Enum.Parse, which is
        /// case-sensitive in this overload. A string equal to a member name yields that member. A
        /// numeric string such as "3" yields the value 3 even if no member has it. Any other text
        /// throws ArgumentException, and null throws ArgumentNullException, either of which fails
        /// the whole project upgrade.
        /// </summary>
        [NotNull]
        public static RemappingBlendShapeApple Upgrade(
            [NotNull] global::Brilemex.Serialization.V36.RemappingBlendShapeApple old) =>
            new RemappingBlendShapeApple()
            {
                AppleName = Enum.Parse<FaceBlendShape>(old.AppleName),
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
    }

    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }

        public float CurrentTime { get; set; }

        /// Take reference ID that has the camera calibration data.
        /// This generally refers to a video, but it's really just any
        /// take that holds onto a camera calibration data. We store this
        /// so that we e.g. have access to camera transform data when
        /// drawing a line in world space.
        ///
        /// This is deliberately not named `VideoTakeReferenceId`, to make
        /// it clear that it isn't limited to videos
        public int? CalibrationTakeReferenceId { get; set; }

        public bool IsPose { get; set; }

        /// <summary>
        /// Only AnimationBundle is converted through its own Upgrade. The nullable BrilemexId, In,
        /// Out and CalibrationTakeReferenceId stay null when the old take had none.
        /// </summary>
        [NotNull]
        public static Take Upgrade(
            [NotNull] global::Brilemex.Serialization.V36.Take old) => new Take()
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

    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }
        
        /// <summary>
        /// Copies From and To as they are, without reordering them.
        /// </summary>
        [NotNull]
        public static Interval Upgrade([NotNull] global::Brilemex.Serialization.V36.Interval old) => new()
        {
            From = old.From,
            To = old.To
        };
    }


    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool Audio { get; set; }
        [NotNull] public bool[] HumanBones { get; set; }
        
        /// <summary>
        /// HumanBones is the same array instance as in the V36 settings, so writing an element
        /// through either object changes both.
        /// </summary>
        [NotNull]
        public static RecordingSettings Upgrade([NotNull] global::Brilemex.Serialization.V36.RecordingSettings old) => 
            new()
        {
            Facial = old.Facial,
            Audio = old.Audio,
            HumanBones = old.HumanBones
        };
    }
}

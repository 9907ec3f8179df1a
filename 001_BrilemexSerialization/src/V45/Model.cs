/*
 * Converts a V44 project object graph into the V45 shape. SerializedProject.Upgrade is the entry
 * point: it calls each nested type's static Upgrade, and those in turn upgrade their own members,
 * so one call converts the whole tree into fresh objects. Enums cross over by integer cast. Lists
 * of objects are rebuilt with Select/ToList, while arrays such as HumanBones are assigned as
 * references and stay shared with the V44 object. In this file, Take.Visible is the only value not
 * read from the old object.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V45
{
    /// <summary>
    /// Root of the V45 graph. After Upgrade, every member marked NotNull is filled from the V44
    /// project; DirectionalLight stays null when the old project had none.
    /// </summary>
    public sealed class SerializedProject
    {
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }
        [NotNull] public FrameRate FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        /// <summary>
        /// Copied as is; nothing here recomputes it from the Takes list, so it only stays
        /// consistent if the V44 value already was.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        public int NextPrimeColor { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V44.SerializedProject old)
        {
            // Each list is rebuilt through Select(...).ToList(), which keeps the element order and
            // gives the V45 project its own list instances. A null list on the old project makes
            // Select throw ArgumentNullException. DirectionalLight is the only member checked for
            // null before its Upgrade runs.
            return new SerializedProject
            {
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight != null
                    ? SerializableDirectionalLight.Upgrade(old.DirectionalLight)
                    : null,
                NextPrimeColor = old.NextPrimeColor
            };
        }
    }

    public sealed class Brilemex
    {
        /// <summary>
        /// One entry per remapped face blend shape, each with its own min and max bounds.
        /// </summary>
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        
        public int ColorIndex { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        public int Id { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        [NotNull] public string UserName { get; set; }

        public static Brilemex Upgrade([NotNull] V44.Brilemex old)
        {
            // ModelType is carried across by numeric cast, so the integer is kept even if it names
            // no member of BrilemexModelType; an old value of 3 stays 3. The two eye remaps are
            // upgraded separately, so left and right never share an instance.
            return new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping
                    .Select(RemappingBlendShapeApple.Upgrade)
                    .ToList(),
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
        public static EyeRemapValues Upgrade([NotNull] V44.EyeRemapValues old)
        {
            // Plain copy of the four bounds. No check is made that each minimum is below its
            // maximum, so inverted ranges pass through unchanged.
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
        /// Set from the V44 value by integer cast, so the mapping depends on both enums keeping the
        /// same numeric values.
        /// </summary>
        public FaceBlendShape AppleName { get; set; }
        public float MaxRemapping { get; set; }
        public float MinRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V44.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = (FaceBlendShape) old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }

    public sealed class Take
    {
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// Nullable ids and In/Out points keep null as null when copied.
        /// </summary>
        public int? CalibrationTakeReferenceId { get; set; }
        public float CurrentTime { get; set; }
        public int Id { get; set; }
        public int? In { get; set; }
        public bool IsPose { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public string Name { get; set; }
        public int? Out { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V44.Take old)
        {
            // Visible is not read from the old take; every take upgraded here comes out visible.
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
                IsPose = old.IsPose,
                Visible = true
            };
        }
    }

    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }

        /// <summary>
        /// Straight copy of both ends, with no check that From is not after To.
        /// </summary>
        [NotNull]
        public static Interval Upgrade([NotNull] V44.Interval old) => new Interval
        {
            From = old.From,
            To = old.To
        };
    }

    public sealed class RecordingSettings
    {
        public bool Audio { get; set; }
        public bool Facial { get; set; }
        /// <summary>
        /// Upgrade assigns this array by reference, so the V45 and V44 settings share one array,
        /// and a write through either shows in both.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V44.RecordingSettings old)
        {
            return new RecordingSettings
            {
                Facial = old.Facial,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
        }
    }
}

/*
 * Defines the V32 character record and its eye and blend-shape remapping settings, each with an
 * Upgrade from V31. Brilemex.Upgrade hands the remapping parts to EyeRemapValues.Upgrade and
 * RemappingBlendShapeApple.Upgrade and copies the remaining fields directly.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V32
{
    /// <summary>
    /// A character as stored in this version. Id is the value that Take.BrilemexId refers to, so
    /// it is copied without renumbering.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// ModelType is cast by numeric value. The Apple-name remapping list is rebuilt as a new
        /// list of new objects in the same order. PoseOffsets is the same dictionary instance as in
        /// the old character, so its bone offsets are shared rather than copied.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V31.Brilemex old)
        {
            return new Brilemex()
            {
                Id = old.Id,
                ModelType = (BrilemexModelType)old.ModelType,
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

    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// The four limits are copied as is. Nothing checks that a minimum is below its maximum.
        /// </summary>
        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] V31.EyeRemapValues old)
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

    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        /// <summary>
        /// AppleName and the min/max pair are copied unchanged, with no validation of the range.
        /// </summary>
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V31.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple()
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
            };
        }
    }
}

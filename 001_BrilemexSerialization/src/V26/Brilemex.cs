/*
 * Defines the version 26 brilemex, its per-eye remap ranges and its per-name blend shape
 * remapping. Each type has a static Upgrade that builds it from the matching version 25 object.
 * Brilemex.Upgrade calls RemappingBlendShapeApple.Upgrade once per remapping entry through Select,
 * and EyeRemapValues.Upgrade once for each eye. Every other field is assigned directly from the
 * old object.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V26
{
    /// <summary>
    /// Version 26 brilemex. Upgrade copies every version 25 field; PositionOffset is set last but
    /// belongs with the other offsets.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        public Vector3 FootOffset { get; set; }
        public Vector3 RotationOffset { get; set; }
        public Vector3 PositionOffset { get; set; }
        /// <summary>
        /// Holds one entry per Apple name with its min and max remapping. Select maps entries one
        /// to one, so Upgrade keeps the version 25 length and order.
        /// </summary>
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        /// <summary>
        /// If the version 25 value is null, EyeRemapValues.Upgrade throws when it reads the first
        /// field.
        /// </summary>
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        /// <summary>
        /// Keyed by Unity's humanoid bone enum. Upgrade assigns the version 25 value directly
        /// instead of rebuilding it through an Upgrade method.
        /// </summary>
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// ModelType is converted by numeric cast, so BrilemexModelType must keep the version 25
        /// numbering. A null remapping list throws in Select.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V25.Brilemex old) =>
            new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping
                    .Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
                PositionOffset = old.PositionOffset
            };
    }

    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Copies the four bounds unchanged, so a version 25 vertical range of 0.2 to 0.8 stays 0.2
        /// to 0.8, with no check that min is below max.
        /// </summary>
        public static EyeRemapValues Upgrade(V25.EyeRemapValues old) =>
            new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
    }

    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        /// <summary>
        /// Brilemex.Upgrade passes this as a method group to Select, so it runs once per list
        /// entry. The name string is assigned, not rebuilt.
        /// </summary>
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V25.RemappingBlendShapeApple old) =>
            new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
    }
}

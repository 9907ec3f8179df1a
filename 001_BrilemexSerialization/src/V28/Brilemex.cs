/*
 * Defines the V28 character record and its eye and blend-shape remapping tables, and builds each
 * of them from the matching V27 shape. Brilemex.Upgrade drives the conversion. It calls
 * EyeRemapValues.Upgrade once per eye and RemappingBlendShapeApple.Upgrade once per list entry, so
 * those nested objects are new. Path, UserName and the PoseOffsets dictionary are carried over by
 * reference. The remapping list keeps the V27 order and count.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using SerializedBrilemex = Brilemex.Serialization.V27.Brilemex;
using SerializedRemappingBlendShapeApple = Brilemex.Serialization.V27.RemappingBlendShapeApple;
using SerializedEyeRemapValues = Brilemex.Serialization.V27.EyeRemapValues;

namespace Brilemex.Serialization.V28
{
    /// <summary>
    /// Character entry. The Id is copied unchanged because takes refer to characters through
    /// BrilemexId.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }

        public BrilemexModelType ModelType { get; set; }

        [NotNull]
        public string Path { get; set; }

        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        [NotNull]
        public EyeRemapValues LeftEyeRemapValues { get; set; }

        [NotNull]
        public EyeRemapValues RightEyeRemapValues { get; set; }

        /// <summary>
        /// After Upgrade this is the same dictionary instance as in the V27 object, so mutating it
        /// here also changes the old record.
        /// </summary>
        [NotNull]
        public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

        public bool EnforceTPoseOnImport { get; set; }

        [NotNull]
        public string UserName { get; set; }

        /// <summary>
        /// ModelType is converted by a numeric enum cast, so each BrilemexModelType member must
        /// keep the integer value of its V27 counterpart; reordering either enum would silently
        /// remap saved characters.
        /// </summary>
        public static Brilemex Upgrade([NotNull] SerializedBrilemex old) =>
            new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping
                    .Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
            };
    }

    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }

        public float MaxVertical { get; set; }

        public float MinHorizontal { get; set; }

        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Copies the four bounds unchanged; old must be non-null because its members are read
        /// directly.
        /// </summary>
        public static EyeRemapValues Upgrade(SerializedEyeRemapValues old) =>
            new EyeRemapValues {MinVertical = old.MinVertical, MaxVertical = old.MaxVertical, MinHorizontal = old.MinHorizontal, MaxHorizontal = old.MaxHorizontal};
    }

    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] SerializedRemappingBlendShapeApple old) =>
            new RemappingBlendShapeApple
                {
                    AppleName = old.AppleName,
                    MinRemapping = old.MinRemapping,
                    MaxRemapping = old.MaxRemapping,
                };
    }
}

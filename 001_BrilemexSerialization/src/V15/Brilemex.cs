/*
 * Holds the V15 settings for each character and converts them from their V14 counterparts. These
 * settings are the file path, foot and rotation offsets, blend-shape remapping ranges, eye remap
 * limits and per-bone pose offsets. Brilemex.Upgrade calls the other two Upgrade methods for its
 * remapping entries and eye values. Everything else is carried over unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V15
{
    /// <summary>
    /// Character entry in a version 15 project; Take.BrilemexId holds the Id kept here.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }

        public Vector3 FootOffset { get; set; }

        public Quaternion RotationOffset { get; set; }

        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        [NotNull]
        public EyeRemapValues LeftEyeRemapValues { get; set; }

        [NotNull]
        public EyeRemapValues RightEyeRemapValues { get; set; }

        [NotNull]
        public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

        public bool EnforceTPoseOnImport { get; set; }

        [NotNull]
        public string UserName { get; set; }

        public static Brilemex Upgrade([NotNull] V14.Brilemex old)
        {
            // The remapping list is rebuilt as a new list of new entries in the same order.
            // PoseOffsets keeps the dictionary instance returned by the V14 object, so later edits
            // to it show through both. Id is kept unchanged, so takes that point to this character
            // still match.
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
                UserName = old.UserName
            };
        }
    }

    /// <summary>
    /// Holds minimum and maximum limits for an eye's vertical and horizontal range. Nothing checks
    /// that each minimum is below its maximum.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }

        public float MaxVertical { get; set; }

        public float MinHorizontal { get; set; }

        public float MaxHorizontal { get; set; }

        /// <summary>
        /// A null old throws NullReferenceException when MinVertical is read. Otherwise the four
        /// limits are copied straight across.
        /// </summary>
        public static EyeRemapValues Upgrade(global::Brilemex.Serialization.V14.EyeRemapValues old)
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
        [NotNull]
        public string AppleName { get; set; }

        public float MinRemapping { get; set; }

        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V14.RemappingBlendShapeApple old)
        {
            // AppleName and both range ends are copied without change. Duplicate names in the
            // source list stay duplicated in the upgraded list.
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }
}

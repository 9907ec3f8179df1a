/*
 * Holds the V18 form of a Brilemex record, with its foot and rotation offsets, blend-shape
 * remapping ranges, eye remapping ranges and per-bone pose offsets, and builds it from the V17
 * record. Brilemex.Upgrade calls RemappingBlendShapeApple.Upgrade for each remapping entry and
 * EyeRemapValues.Upgrade once per eye, and copies the other members directly.
 * SerializedProject.Upgrade calls it once for each stored Brilemex.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilemex.Serialization.V18
{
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
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// V17.Brilemex resolves to the sibling namespace Brilemex.Serialization.V17. The remapping
        /// list is rebuilt entry by entry in the same order. PoseOffsets is assigned as is, with no
        /// copy made here, so the same bone keys and offsets carry over.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V17.Brilemex old)
        {
            return new Brilemex
            {
                Id = old.Id,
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
                UserName = old.UserName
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
        /// Reads old directly, so a null V17 record throws NullReferenceException. The four bounds
        /// are copied without checking that each minimum is below its maximum.
        /// </summary>
        public static EyeRemapValues Upgrade(V17.EyeRemapValues old)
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
        public static RemappingBlendShapeApple Upgrade([NotNull] V17.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }
}

/*
 * Moves a V12 Brilemex record and its remapping data into V13 form. Brilemex.Upgrade copies the
 * id, path, offsets and T-pose flag directly. It rebuilds AppleNameToBlendShapeRemapping entry by
 * entry through RemappingBlendShapeApple.Upgrade and converts both eye ranges through
 * EyeRemapValues.Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using V12 = Brilemex.Serialization.V12;

namespace Brilemex.Serialization.V13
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

        /// <summary>
        /// The remapping list is rebuilt with Select and ToList, so it is a new list of new entries
        /// in the same order. PoseOffsets is assigned as it is and stays the same dictionary the
        /// old object returned. Vector3 and Quaternion are structs, so they copy by value.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V12::Brilemex old) => new Brilemex
        {
            Id = old.Id,
            Path = old.Path,
            FootOffset = old.FootOffset,
            RotationOffset = old.RotationOffset,
            AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
            LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
            RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
            PoseOffsets = old.PoseOffsets,
            EnforceTPoseOnImport = old.EnforceTPoseOnImport
        };
    }

    /// <summary>
    /// Upgrade copies the four float bounds one to one. It has no null annotation or check, so a
    /// null old value throws when MinVertical is read.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        public static EyeRemapValues Upgrade(V12::EyeRemapValues old) => new EyeRemapValues
        {
            MinVertical = old.MinVertical,
            MaxVertical = old.MaxVertical,
            MinHorizontal = old.MinHorizontal,
            MaxHorizontal = old.MaxHorizontal
        };
    }

    /// <summary>
    /// Upgrade copies the name and both bounds unchanged and does not compare MinRemapping with
    /// MaxRemapping.
    /// </summary>
    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V12::RemappingBlendShapeApple old) => new RemappingBlendShapeApple
        {
            AppleName = old.AppleName,
            MinRemapping = old.MinRemapping,
            MaxRemapping = old.MaxRemapping
        };
    }
}

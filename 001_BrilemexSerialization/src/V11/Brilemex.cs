/*
 * Converts the version 10 character entry and its remapping settings to version 11 by copying
 * values field for field. The Apple blend shape remapping list and both eye ranges are rebuilt
 * through their own Upgrade factories.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V11 {
    /// <summary>
    /// Version 11 character entry; Id is what takes refer to through BrilemexId.
    /// </summary>
    public sealed class Brilemex {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public Vector3 FootOffset { get; set; }
        public Quaternion RotationOffset { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }

        /// <summary>
        /// Id is copied unchanged, so a take whose BrilemexId came from AnimatableId still finds
        /// this entry; the remapping list is mapped in order, one new item per old item.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V10.Brilemex old) => new Brilemex {
            Id = old.Id,
            Path = old.Path,
            FootOffset = old.FootOffset,
            RotationOffset = old.RotationOffset,
            AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
            LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
            RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
        };
    }

    /// <summary>
    /// Holds vertical and horizontal minimum and maximum values for one eye; Upgrade copies all
    /// four as they are, without checking that each minimum is below its maximum.
    /// </summary>
    public sealed class EyeRemapValues {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        public static EyeRemapValues Upgrade(V10.EyeRemapValues old) => new EyeRemapValues {
            MinVertical = old.MinVertical,
            MaxVertical = old.MaxVertical,
            MinHorizontal = old.MinHorizontal,
            MaxHorizontal = old.MaxHorizontal,
        };
    }

    public sealed class RemappingBlendShapeApple {
        /// <summary>
        /// Copied as a plain string, so duplicate names or differing case from version 10 come
        /// through unchanged.
        /// </summary>
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V10.RemappingBlendShapeApple old) => new RemappingBlendShapeApple {
            AppleName = old.AppleName,
            MinRemapping = old.MinRemapping,
            MaxRemapping = old.MaxRemapping,
        };
    }
}

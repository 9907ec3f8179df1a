/*
 * Upgrades the version 29 description of a Brilemex model to version 30. Brilemex.Upgrade copies
 * its scalar and collection fields and casts the model type by number. It also calls
 * EyeRemapValues.Upgrade once per eye and RemappingBlendShapeApple.Upgrade for each remapping
 * entry. The nested types hold only floats and a name, so their Upgrade methods are plain field
 * copies.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex.Serialization.V30
{
    public sealed class Brilemex
    {
        public int Id { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; } = null!;
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; } = null!;
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; } = null!;
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; } = null!;
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; } = null!;
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; } = null!;

        /// <summary>
        /// The model type is cast by number, so BrilemexModelType has to keep the V29 numbers for
        /// each meaning. The remapping list is rebuilt entry by entry in order, while PoseOffsets
        /// is assigned without conversion.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V29.Brilemex old)
        {
            return new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType)old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping =
                    old.AppleNameToBlendShapeRemapping
                        .Select(RemappingBlendShapeApple.Upgrade)
                        .ToList(),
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
        /// Has no null annotation and no null test, so a null argument fails with
        /// NullReferenceException on the first property read.
        /// </summary>
        public static EyeRemapValues Upgrade(V29.EyeRemapValues old)
        {
            return new EyeRemapValues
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
        [NotNull] public string AppleName { get; set; } = null!;
        /// <summary>
        /// Both bounds are copied as given; nothing here checks that MinRemapping is below
        /// MaxRemapping.
        /// </summary>
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V29.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
            };
        }
    }
}

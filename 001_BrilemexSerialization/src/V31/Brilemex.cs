/*
 * Stores a character's model type, path, remapping tables and pose offsets, and turns a V30
 * character into a V31 one. Nested remapping types go through their own Upgrade, while plain
 * values and the pose offset dictionary are assigned as they are.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V31
{
    /// <summary>
    /// A character in the project, found by Id from Take.BrilemexId.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }
        /// <summary>
        /// Upgrade casts the V30 value by its number, so both enums need matching values; an
        /// unknown number casts without error.
        /// </summary>
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// The remapping list is rebuilt with Select and ToList, keeping order and count. A null
        /// V30 eye value makes EyeRemapValues.Upgrade throw NullReferenceException.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V30.Brilemex old)
        {
            return new Brilemex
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
}

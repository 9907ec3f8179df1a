/*
 * Holds the V39 form of a brilemex record and builds it from the V38 form. Upgrade copies ids,
 * strings and flags directly, converts the model type by cast, and passes the remapping list and
 * both eye value sets to the V39 RemappingBlendShapeApple and EyeRemapValues upgraders. Id is kept
 * unchanged, so each take's BrilemexId still names the same record after SerializedProject.Upgrade
 * runs.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V39
{
    /// <summary>
    /// V39 brilemex, the character that takes refer to through BrilemexId.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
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
        /// The cast keeps the underlying number, not the member name, and does not reject unknown
        /// values. No new PoseOffsets dictionary is built here. A null remapping list makes Select
        /// throw ArgumentNullException.
        /// </summary>
        public static Brilemex Upgrade([NotNull] global::Brilemex.Serialization.V38.Brilemex old) =>
            new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType)old.ModelType,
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
}

/*
 * Defines the V35 character record and builds it from a V34 character, keeping every field and
 * passing the nested remapping and eye values through their own upgrade methods.
 * SerializedProject.Upgrade calls it once for each character in the project list.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
    /// <summary>
    /// V35 form of a character. Id is copied unchanged so that clips referring to it by
    /// BrilemexId still resolve after the upgrade.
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
        /// Fields are filled only from old, so their order does not matter. ModelType is cast by
        /// its underlying integer, so each V34 member must carry the same number in V35.
        /// PoseOffsets is the same dictionary object as in old, not a copy. Select throws
        /// ArgumentNullException if the remapping list is null.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V34.Brilemex old)
        {
            return new Brilemex
            {
                Id                          = old.Id,
                ModelType                   = (BrilemexModelType) old.ModelType,
                Path                        = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues          = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues         = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets                 = old.PoseOffsets,
                EnforceTPoseOnImport        = old.EnforceTPoseOnImport,
                UserName                    = old.UserName,
            };
        }
    }
}

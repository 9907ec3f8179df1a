/*
 * Holds one model entry in V42 form and builds it from its V41 form. Upgrade copies the scalar
 * fields and strings directly. It converts the blend-shape remapping list and both eye remap sets
 * through their own V42 Upgrade methods. It casts the model type enum by its numeric value, so V41
 * and V42 members are matched by number, not by name.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
{
    public sealed class Brilemex
    {
        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        public bool EnforceTPoseOnImport { get; set; }

        public int Id { get; set; }

        [NotNull]
        public EyeRemapValues LeftEyeRemapValues { get; set; }

        public BrilemexModelType ModelType { get; set; }

        [NotNull]
        public string Path { get; set; }

        [NotNull]
        public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

        [NotNull]
        public EyeRemapValues RightEyeRemapValues { get; set; }

        [NotNull]
        public string UserName { get; set; }

        public static Brilemex Upgrade([NotNull] V41.Brilemex old)
        {
            // PoseOffsets is assigned by reference, so the V41 and V42 objects share one
            // dictionary, and a later edit to either shows in both.
            return new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName
            };
        }
    }
}

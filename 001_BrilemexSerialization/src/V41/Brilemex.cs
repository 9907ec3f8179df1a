/*
 * Describes one Brilemex entry: its path, model type, user name, blend-shape and eye remapping
 * ranges, per-bone pose offsets and a T-pose import option. Upgrade copies the scalar fields and
 * converts remapping entries and both eye ranges through their own Upgrade methods.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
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

        /// <summary>
        /// ModelType is cast by its number, so an old value with no matching BrilemexModelType
        /// member still passes through as that raw number. PoseOffsets is the same dictionary
        /// instance, so editing it on either version changes both.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V40.Brilemex old) =>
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

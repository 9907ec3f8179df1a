/*
 * V20 form of a Brilemex record: path, foot, rotation and position offsets, Apple blend-shape
 * remapping, eye remap ranges, per-bone pose offsets and a T-pose flag. Upgrade rebuilds the
 * remapping entries and both eye ranges through their own V20 Upgrade methods. It carries ids,
 * strings, offsets and the pose dictionary over directly. PositionOffset does not come from the
 * V19 record.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20
{
    public sealed class Brilemex
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public Vector3 FootOffset { get; set; }
        public Quaternion RotationOffset { get; set; }
        /// <summary>
        /// Upgrade does not read this from old and always sets it to Vector3.zero.
        /// </summary>
        public Vector3 PositionOffset { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        /// <summary>
        /// Upgrade reuses the V19 dictionary instance, so edits through either record change both.
        /// </summary>
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }

        public static Brilemex Upgrade([NotNull] V19.Brilemex old)
        {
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
                UserName = old.UserName,
                PositionOffset = Vector3.zero
            };
        }
    }
}

/*
 * Describes a version 12 Brilemex record and builds one from a version 11 record. Upgrade copies
 * the id, path and offsets. It converts each blend-shape remapping in list order and both eye
 * remap sets through their own Upgrade methods. Fields that have no version 11 source are set to
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V12
{
    public sealed class Brilemex {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public Vector3 FootOffset { get; set; }
        public Quaternion RotationOffset { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues{ get;set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues{ get; set; }

        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }

        
        /// <summary>
        /// Upgrade never reads any pose data from old. Every bone starts at a zero offset, and
        /// EnforceTPoseOnImport starts as false.
        /// </summary>
        public static Brilemex Upgrade([NotNull]V11.Brilemex old) => 
            new ()
            {
                Id = old.Id,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = ((Func<Dictionary<HumanBodyBones, Vector3>>)(() =>
                {
                    var values = new Dictionary<HumanBodyBones, Vector3>();
                    // Enum.GetValues yields every HumanBodyBones member, so the dictionary gets
                    // one key per bone.
                    foreach (HumanBodyBones humanBodyBone in Enum.GetValues(typeof(HumanBodyBones)))
                    {
                        // LastBone is Unity's end marker for the bone enum, not a real bone, so it
                        // gets no entry.
                        if (humanBodyBone != HumanBodyBones.LastBone)
                        {
                            values.Add(humanBodyBone, new Vector3());
                        }
                    }

                    return values;
                }))(),
                EnforceTPoseOnImport = false
            };
    }
}

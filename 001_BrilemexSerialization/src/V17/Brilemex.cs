/*
 * Describes one Brilemex's V17 setup: path, foot and rotation offsets, blend shape and eye
 * remapping, per-bone pose offsets, a T-pose import flag and a user name. Upgrade builds it from
 * the V16 record. Plain values are copied. The remapping list and both eye settings go through
 * their own V17 Upgrade methods, so the nested objects come out as V17 types.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V17;

public sealed class Brilemex
{
    public int Id { set; get; }
    [NotNull] public string Path { set; get; }
    public Vector3 FootOffset { set; get; }
    public Quaternion RotationOffset { set; get; }
    [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { set; get; }
    [NotNull] public EyeRemapValues LeftEyeRemapValues { set; get; }
    [NotNull] public EyeRemapValues RightEyeRemapValues { set; get; }
    /// <summary>
    /// Taken over from V16 directly, without converting each entry.
    /// </summary>
    [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { set; get; }
    public bool EnforceTPoseOnImport { set; get; }
    [NotNull] public string UserName { set; get; }

    public static Brilemex Upgrade([NotNull] V16.Brilemex old) => new()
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
        UserName = old.UserName
    };
}

/*
 * Describes a character and its face and pose mapping settings. Upgrade converts a V33 character
 * into V34 by copying scalars and passing the nested remapping and eye parts to their own Upgrade
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34
{
  /// <summary>
  /// A character in the project, addressed by Id from Take.BrilemexId.
  /// </summary>
  public sealed class Brilemex
  {
    public int Id { get; set; }

    public BrilemexModelType ModelType { get; set; }

    [NotNull]
    public string Path { get; set; }

    [NotNull]
    public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

    [NotNull]
    public EyeRemapValues LeftEyeRemapValues { get; set; }

    [NotNull]
    public EyeRemapValues RightEyeRemapValues { get; set; }

    [NotNull]
    public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

    public bool EnforceTPoseOnImport { get; set; }

    [NotNull]
    public string UserName { get; set; }

    /// <summary>
    /// The model type is cast by number across enums, so it keeps the same underlying value whether
    /// or not the names match. PoseOffsets is assigned directly, not rebuilt like the remapping
    /// list.
    /// </summary>
    public static Brilemex Upgrade([NotNull] V33.Brilemex old)
      => new Brilemex {
        Id = old.Id,
        ModelType = (BrilemexModelType)old.ModelType,
        Path = old.Path,
        AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade)
          .ToList(),
        LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
        RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
        PoseOffsets = old.PoseOffsets,
        EnforceTPoseOnImport = old.EnforceTPoseOnImport,
        UserName = old.UserName };
  }
}

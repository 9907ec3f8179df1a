/*
 * Converts a V18 Brilemex record and its nested eye and blend-shape remapping data into the V19
 * shape. Brilemex.Upgrade copies scalar fields directly and hands each nested object to the
 * matching V19 Upgrade, so a change to one nested layout only touches its own Upgrade method. None
 * of the three Upgrade methods alters a value: every field keeps the number or text it had in V18.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V19 {
  public sealed class Brilemex {
    public int                    Id                        { get; set; }
    [NotNull] public string       Path                      { get; set; }
    public Vector3                FootOffset                { get; set; }
    public Quaternion             RotationOffset            { get; set; }
    [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
    [NotNull] public EyeRemapValues                 LeftEyeRemapValues     { get; set; }
    [NotNull] public EyeRemapValues                 RightEyeRemapValues    { get; set; }
    [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets       { get; set; }
    public bool                                         EnforceTPoseOnImport { get; set; }
    [NotNull] public string                             UserName           { get; set; }

    /// <summary>
    /// A null old fails with a NullReferenceException. Select throws ArgumentNullException if the
    /// old remapping list is null, so V18 data must keep the NotNull contract. The remapping list
    /// is rebuilt as a new List, while PoseOffsets is assigned as-is rather than rebuilt.
    /// </summary>
    public static Brilemex Upgrade([NotNull] V18.Brilemex old)
    {
      return new Brilemex
      {
        Id                           = old.Id,
        Path                         = old.Path,
        FootOffset                   = old.FootOffset,
        RotationOffset               = old.RotationOffset,
        AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(V19.RemappingBlendShapeApple.Upgrade).ToList(),
        LeftEyeRemapValues           = V19.EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
        RightEyeRemapValues          = V19.EyeRemapValues.Upgrade(old.RightEyeRemapValues),
        PoseOffsets                  = old.PoseOffsets,
        EnforceTPoseOnImport         = old.EnforceTPoseOnImport,
        UserName                     = old.UserName
      };
    }
  }

  public sealed class EyeRemapValues {
    public float MinVertical { get; set; }
    public float MaxVertical { get; set; }
    public float MinHorizontal { get; set; }
    public float MaxHorizontal { get; set; }

    /// <summary>
    /// The four bounds are copied without checking that each Min is at most its Max.
    /// </summary>
    public static EyeRemapValues Upgrade(V18.EyeRemapValues old) {
      return new EyeRemapValues
      {
        MinVertical = old.MinVertical,
        MaxVertical = old.MaxVertical,
        MinHorizontal = old.MinHorizontal,
        MaxHorizontal = old.MaxHorizontal
      };
    }
  }

  public sealed class RemappingBlendShapeApple {
    [NotNull] public string AppleName { get; set; }
    public float MinRemapping { get; set; }
    public float MaxRemapping { get; set; }
    
    /// <summary>
    /// Brilemex.Upgrade calls this once per list element through its method-group Select.
    /// </summary>
    [NotNull] public static RemappingBlendShapeApple Upgrade([NotNull] V18.RemappingBlendShapeApple old) {
      return new RemappingBlendShapeApple
      {
        AppleName = old.AppleName,
        MinRemapping = old.MinRemapping,
        MaxRemapping = old.MaxRemapping
      };
    }
  }
}

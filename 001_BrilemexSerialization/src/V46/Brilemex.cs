/*
 * Describes one Brilemex entry of a project, with its path, user name, color index, eye remapping
 * and blend-shape remapping, and rebuilds it from the previous format. Upgrade copies scalar and
 * string fields, upgrades each nested remapping object through its own Upgrade, and builds a new
 * remapping list in the old order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using BrilemexModelType = Brilemex.Serialization.V42.BrilemexModelType;

namespace Brilemex.Serialization.V46
{
public sealed class Brilemex
{
    [NotNull] public List<RemappingBlendShapeApple>         AppleNameToBlendShapeRemapping    { get; set; }
    public int                                              ColorIndex                        { get; set; }
    public bool                                             EnforceTPoseOnImport              { get; set; }
    public int                                              Id                                { get; set; }
    [NotNull] public EyeRemapValues                         LeftEyeRemapValues                { get; set; }
    /// <summary>
    /// ModelType uses the V42 enum through the alias above, so Upgrade casts the old value into
    /// that type.
    /// </summary>
    public BrilemexModelType ModelType                         { get; set; }
    [NotNull] public string                                 Path                              { get; set; }
    [NotNull] public EyeRemapValues                         RightEyeRemapValues               { get; set; }
    [NotNull] public string                                 UserName                          { get; set; }

    /// <summary>
    /// The left and right eye values are upgraded separately into two distinct objects. Select
    /// throws if the old remapping list is null, and an empty list gives an empty one.
    /// </summary>
    public static Brilemex Upgrade([NotNull] V45.Brilemex old) =>
        new Brilemex
        {
            Id                             = old.Id,
            ModelType                      = (BrilemexModelType) old.ModelType,
            Path                           = old.Path,
            AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
            LeftEyeRemapValues             = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
            RightEyeRemapValues            = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
            EnforceTPoseOnImport           = old.EnforceTPoseOnImport,
            UserName                       = old.UserName,
            ColorIndex                     = old.ColorIndex,
        };
}
}

/*
 * Defines the V23 form of a Brilemex record and two small types it holds, each with a static
 * Upgrade that builds it from the matching V22 object. Brilemex.Upgrade drives the chain. It
 * copies scalar, vector and flag fields directly. It passes each eye range to
 * EyeRemapValues.Upgrade and each AppleName remapping entry to RemappingBlendShapeApple.Upgrade.
 * Values are never checked or adjusted, so every number reaches V23 exactly as V22 stored it.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V23
{
    public sealed class Brilemex
    {
        public int                                       Id                            { get; set; }
        [NotNull] public string                          Path                          { get; set; }
                  public Vector3                         FootOffset                    { get; set; }
                  public Vector3                         RotationOffset                { get; set; }
                  public Vector3                         PositionOffset                { get; set; }
        [NotNull] public List<RemappingBlendShapeApple>  AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues                  LeftEyeRemapValues            { get; set; }
        [NotNull] public EyeRemapValues                  RightEyeRemapValues           { get; set; }
        /// <summary>
        /// Assigned straight from V22 during upgrade, with no per-entry conversion, unlike the
        /// remapping list above.
        /// </summary>
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets                    { get; set; }
                  public bool                            EnforceTPoseOnImport          { get; set; }
        [NotNull] public string                          UserName { get; set; }

        /// <summary>
        /// Rebuilds the remapping list with Select then ToList, so its count and order match the
        /// V22 list, and an empty list gives an empty list. PositionOffset is assigned last, but
        /// object-initializer assignments are independent, so the order has no effect. old, its
        /// remapping list and both eye values must be non-null, or Select or the nested Upgrade
        /// throws.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V22.Brilemex old) => new Brilemex {
                Id                            = old.Id,
                Path                          = old.Path,
                FootOffset                    = old.FootOffset,
                RotationOffset                = old.RotationOffset,
                AppleNameToBlendShapeRemapping= old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues            = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues           = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets                   = old.PoseOffsets,
                EnforceTPoseOnImport          = old.EnforceTPoseOnImport,
                UserName                      = old.UserName,
                PositionOffset                = old.PositionOffset,
                                                     
            };
    }

    public sealed class EyeRemapValues
    {
        public float MinVertical    { get; set; }
        public float MaxVertical    { get; set; }
        public float MinHorizontal  { get; set; }
        public float MaxHorizontal  { get; set; }

        /// <summary>
        /// Copies the four bounds field for field and does not compare each minimum with its
        /// maximum. old is dereferenced, so a null argument throws.
        /// </summary>
        public static EyeRemapValues Upgrade(V22.EyeRemapValues old) => new EyeRemapValues {
                MinVertical   = old.MinVertical,
                MaxVertical   = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal,
                };
    }

    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName    { get; set; }
                  public float  MinRemapping { get; set; }
                  public float  MaxRemapping { get; set; }

        /// <summary>
        /// Copies the name and both range ends unchanged, so a V22 entry with MinRemapping 0.2 and
        /// MaxRemapping 0.8 keeps exactly those values.
        /// </summary>
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V22.RemappingBlendShapeApple old) => new RemappingBlendShapeApple {
                AppleName    = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
                    };
    }
}

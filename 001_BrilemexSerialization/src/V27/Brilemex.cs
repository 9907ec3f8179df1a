/*
 * Describes a character and its import and remapping settings, and upgrades it from V26 by copying
 * scalar values directly. Nested remapping records are rebuilt through their own Upgrade methods.
 * The blend-shape remapping list becomes a new list in the same order, while PoseOffsets is
 * assigned as the V26 getter returns it.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V27
{
    /// <summary>
    /// A character in the project. Takes refer to it by Id through Take.BrilemexId.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }

        public BrilemexModelType ModelType { get; set; }

        [NotNull] public string Path { get; set; }

        public Vector3 FootOffset { get; set; }

        public Vector3 RotationOffset { get; set; }

        public Vector3 PositionOffset { get; set; }

        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }

        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }

        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }

        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }

        public bool EnforceTPoseOnImport { get; set; }

        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// A null argument throws. The enum cast keeps the underlying integer, so
        /// BrilemexModelType members must keep the same numeric values as the V26 enum.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V26.Brilemex old)
        {
            // Every property is set here; PositionOffset comes last, but the setters are
            // independent, so the order inside the initializer has no effect.
            return new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping
                    .Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
                PositionOffset = old.PositionOffset
            };
        }
    }

    /// <summary>
    /// Horizontal and vertical limits for one eye, kept separately for the left and right eye on
    /// Brilemex.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }

        public float MaxVertical { get; set; }

        public float MinHorizontal { get; set; }

        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Unlike the other Upgrade methods this one has no null annotation, yet a null argument
        /// still throws NullReferenceException on the first property read.
        /// </summary>
        public static EyeRemapValues Upgrade(V26.EyeRemapValues old)
        {
            return new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal,
            };
        }
    }

    /// <summary>
    /// One remapping entry that gives a blend-shape name with its minimum and maximum remapping
    /// values; Brilemex keeps a list of these.
    /// </summary>
    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }

        public float MinRemapping { get; set; }

        public float MaxRemapping { get; set; }

        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V26.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }
}

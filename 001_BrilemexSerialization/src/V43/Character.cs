/*
 * Converts a V42 character record into its V43 shape. Brilemex.Upgrade is the entry point: it maps
 * the remapping list through RemappingBlendShapeApple.Upgrade, upgrades the left and right eye
 * limits through EyeRemapValues.Upgrade, casts the model type by numeric value and sets a fixed
 * ColorIndex.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V43 {
    public sealed class Brilemex {
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        public int ColorIndex { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        public int Id { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// PoseOffsets is assigned rather than copied, so both versions share one dictionary.
        /// AppleNameToBlendShapeRemapping must be non-null because Select throws on null, and an
        /// empty list stays empty. ColorIndex is always -1 here, whatever the input holds.
        /// </summary>
        public static Brilemex Upgrade([NotNull] Serialization.V42.Brilemex old) {
            return new Brilemex {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName,
                ColorIndex = -1,
            };
        }
    }
    
    /// <summary>
    /// Four float limits copied unchanged; nothing checks that each minimum lies below its maximum.
    /// </summary>
    public sealed class EyeRemapValues {
        public float MaxHorizontal { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MinVertical { get; set; }

        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] Serialization.V42.EyeRemapValues old) {
            return new EyeRemapValues {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal,
            };
        }
    }

    public sealed class RemappingBlendShapeApple {
        public FaceBlendShape AppleName { get; set; }
        public float MaxRemapping { get; set; }
        public float MinRemapping { get; set; }
        
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V42.RemappingBlendShapeApple old) {
            // AppleName is cast by numeric value to the V43 FaceBlendShape, the same conversion
            // AnimationBundle uses for blend shape keys, so the two stay consistent.
            return new RemappingBlendShapeApple {
                AppleName = (FaceBlendShape) old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping,
            };
        }
    }
}

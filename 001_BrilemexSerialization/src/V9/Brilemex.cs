using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V9 {
    /// <summary>
    /// An avatar asset together with its alignment offsets and its blend-shape remapping.
    /// </summary>
    public sealed class Brilemex {
        /// <summary>
        /// Unique brilemex ID.
        /// </summary>
        public int Id {get;set;}

        /// <summary>
        /// Asset path.
        /// </summary>
        [NotNull]
        public string Path {get;set;}

        /// <summary>
        /// Y offset to align the avatar on the floor.
        /// </summary>
        public Vector3 FootOffset {get;set;}

        /// <summary>
        /// Base avatar rotation.
        /// </summary>
        public Quaternion RotationOffset {get;set;}

        /// <summary>
        /// Remapping parameters.
        /// </summary>
        [NotNull]
        public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping {get;set;}      

        /// <summary>
        /// Convert a V8 Brilemex into its V9 form. 
        /// </summary>
        public static Brilemex Upgrade([NotNull] global::Brilemex.Serialization.V8.Brilemex old) {
            // V8 has no remapping data, so every upgraded brilemex starts with an empty,
            // non-null list.
            return new Brilemex {
                Id = old.Id,
                Path = old.Path,
                FootOffset = old.FootOffset,
                RotationOffset = old.RotationOffset,
                AppleNameToBlendShapeRemapping = new List<RemappingBlendShapeApple>()
            };
        }
    }

    /// <summary>
    /// Maps one Apple blend-shape name onto a min..max remapping range. The parameterless
    /// constructor lets deserializers create it.
    /// </summary>
    public class RemappingBlendShapeApple {
        public RemappingBlendShapeApple() {}

        /// <summary>
        /// Apple name of the affected parameter.
        /// </summary>
        [NotNull]
        public string AppleName {get;set;}

        /// <summary>
        /// Min parameter remapping.
        /// </summary>
        public float MinRemapping {get;set;}

        /// <summary>
        /// Max parameter remapping.
        /// </summary>
        public float MaxRemapping {get;set;}
    }
}

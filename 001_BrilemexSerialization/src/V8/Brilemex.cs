/*
 * Describes one Brilemex by id and path plus a foot offset and a rotation offset, and converts the
 * V7 record into this shape.
 */
using System.IO;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class Brilemex
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }

        public Vector3 FootOffset { get; set; }

        public Quaternion RotationOffset { get; set; }

        /// <summary>
        /// The offsets are not read from V7, so every upgraded record starts at Vector3.zero and
        /// Quaternion.identity.
        /// </summary>
        public static Brilemex Upgrade([NotNull] global::Brilemex.Serialization.V7.Brilemex old)
            => new Brilemex
            {
                Id = old.Id,
                Path = old.Path,
                FootOffset = Vector3.zero,
                RotationOffset = Quaternion.identity
            };
    }
}

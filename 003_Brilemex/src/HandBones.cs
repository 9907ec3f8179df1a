/*
 * Describes a fixed 16-bone hand skeleton: bone names, each bone's parent index and an enum, all
 * in the same index order.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex
{
    public static class HandBones
    {
        public const int
            BoneCount = 16;

        [NotNull]
        public static IReadOnlyList<string> BoneNames
        {
            get
            {
                return boneNames;
            }
        }

        /// <summary>
        /// Returns the shared array itself, so a write through it is seen by every caller.
        /// </summary>
        public static int?[] BoneParents
        {
            get
            {
                return boneParents;
            }
        }

        private static readonly string[] boneNames =
        {
            "Wrist",
            "Index1",
            "Index2",
            "Index3",
            "Middle1",
            "Middle2",
            "Middle3",
            "Pinky1",
            "Pinky2",
            "Pinky3",
            "Ring1",
            "Ring2",
            "Ring3",
            "Thumb1",
            "Thumb2",
            "Thumb3",
        };

        /// <summary>
        /// Wrist is the only root, and each finger is a three-bone chain hanging from the wrist.
        /// For example, Index3 (3) points to Index2 (2), which points to Index1 (1), which points
        /// to Wrist (0).
        /// </summary>
        private static readonly int?[] boneParents = new int?[BoneCount]
        {
            null, 0, 1, 2, 0, 4, 5, 0, 7, 8, 0, 10, 11, 0, 13, 14,
        };

        public enum HandBone : int
        {
            Wrist = 0,
            Index1 = 1,
            Index2 = 2,
            Index3 = 3,
            Middle1 = 4,
            Middle2 = 5,
            Middle3 = 6,
            Pinky1 = 7,
            Pinky2 = 8,
            Pinky3 = 9,
            Ring1 = 10,
            Ring2 = 11,
            Ring3 = 12,
            Thumb1 = 13,
            Thumb2 = 14,
            Thumb3 = 15,
        }
    }
}

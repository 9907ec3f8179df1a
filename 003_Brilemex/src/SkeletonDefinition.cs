/*
 * Stores a skeleton description unchanged: the constructor assigns each argument by reference to a
 * get-only property, without validating or copying it, so matching list lengths and valid parent
 * indices are up to the caller.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    ///     Skeleton description: bind pose, joint hierarchy, humanoid mapping and optional skinned mesh data.
    /// </summary>
    public sealed class SkeletonDefinition
    {
        public SkeletonDefinition(
            [NotNull] string name,
            [NotNull] IReadOnlyList<Vector3> bindPose,
            [NotNull] IReadOnlyDictionary<HumanBodyBones, int> humanIndices,
            [NotNull] IReadOnlyList<string> jointNames,
            [NotNull] IReadOnlyList<int?> parentOf,
            Vector3 tPosePosition,
            [NotNull] IReadOnlyList<Quaternion> tPoseRotations,
            [CanBeNull] int[] triangles,
            [CanBeNull] Vector3[] vertices,
            [CanBeNull] float[,] weights)
        {
            Name = name;
            BindPose = bindPose;
            HumanIndices = humanIndices;
            JointNames = jointNames;
            ParentIndices = parentOf;
            TPoseRootPosition = tPosePosition;
            TPoseRotations = tPoseRotations;
            MeshTriangles = triangles;
            MeshVertices = vertices;
            BoneWeights = weights;
        }

        [NotNull]
        public IReadOnlyList<Vector3> BindPose { get; }

        [NotNull]
        public IReadOnlyDictionary<HumanBodyBones, int> HumanIndices { get; }

        /// <summary>
        /// Derived from JointNames alone; nothing here checks that BindPose, ParentIndices or
        /// TPoseRotations have the same count.
        /// </summary>
        public int JointCount => JointNames.Count;

        [NotNull]
        public IReadOnlyList<string> JointNames { get; }

        [NotNull]
        public string Name { get; }

        /// <summary>
        /// A null entry marks a root joint; other entries index into the same per-joint lists.
        /// </summary>
        [NotNull]
        public IReadOnlyList<int?> ParentIndices { get; }

        public Vector3 TPoseRootPosition { get; }

        [NotNull]
        public IReadOnlyList<Quaternion> TPoseRotations { get; }

        /// <summary>
        /// These mesh properties are null when the skeleton has no mesh, as for
        /// PoseLibrary.StickFigure, so readers must check before use.
        /// </summary>
        [CanBeNull]
        public int[] MeshTriangles { get; }

        [CanBeNull]
        public Vector3[] MeshVertices { get; }

        [CanBeNull]
        public float[,] BoneWeights { get; }
    }
}

/*
 * Builds a Unity GameObject hierarchy from a skeleton definition: one object per joint under a
 * named root, optionally with a skinned mesh bound to those joints, then posed in the definition's
 * T-pose. Dispose destroys the root and with it every joint object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Unity.Collections;

using Random = System.Random;
using Mesh = UnityEngine.Mesh;
using Transform = UnityEngine.Transform;

namespace Brilemex
{
    public sealed class SkeletonRig2 : IDisposable
    {
        private readonly GameObject root;
        private readonly IReadOnlyList<GameObject> bones;

        public IReadOnlyList<GameObject> Bones => bones;

        public SkeletonRig2(SkeletonDefinition def, bool createMesh)
        {
            root = new(def.Name);

            // Each joint is first placed at its bind pose world position, before any parenting.
            var boneObjects = new GameObject[def.JointCount];
            for (var i = 0; i < def.JointCount; i++)
            {
                boneObjects[i] = new(def.JointNames[i]);
                boneObjects[i].transform.position = def.BindPose[i];
            }

            bones = boneObjects;

            for (var bi = 0; bi < def.JointCount; bi++)
            {
                var pti = def.ParentIndices[bi];
                // A joint with no parent index hangs directly under the root, and any other joint
                // hangs under the joint at that index. Passing true keeps world positions while
                // reparenting.
                var parent = pti is { } ptiv ? Bones[ptiv] : root;
                Bones[bi].transform.SetParent(parent.transform, true);
            }

            // World positions are set before parenting and kept through it, so each bind pose
            // position holds no matter where its parents sit.
            for (var bi = 0; bi < def.JointCount; bi++)
            {
                Bones[bi].transform.position = def.BindPose[bi];
            }

            if (createMesh && def != null
                           && def.MeshVertices != null
                           && def.MeshTriangles != null
                           && def.BoneWeights != null)
            {
                var mesh = new Mesh
                {
                    vertices = def.MeshVertices, triangles = def.MeshTriangles
                };

                var bws = new NativeArray<byte>(def.MeshVertices.Length, Allocator.Temp);
                for (var i = 0; i < def.MeshVertices.Length; i++)
                {
                    // Every vertex declares JointCount influences, so every joint weighs on every
                    // vertex.
                    bws[i] = (byte)def.JointCount;
                }

                var bnw = new NativeArray<BoneWeight1>
                (
                    def.MeshVertices.Length * def.JointCount,
                    Allocator.Temp
                );
                var w = new List<BoneWeight1>(def.JointCount);
                for (var vi = 0; vi < def.MeshVertices.Length; vi++)
                {
                    w.Clear();
                    for (var bi = 0; bi < def.JointCount; bi++)
                    {
                        // Weights are stored flat, one block of JointCount per vertex. With 16
                        // joints, vertex 2 and joint 3 sit at 2*16+3 = 35.
                        var weight = bnw[(vi * def.JointCount) + bi];
                        weight.boneIndex = bi;
                        weight.weight = def.BoneWeights[vi, bi];

                        w.Add(weight);
                    }

                    // Unity's SetBoneWeights expects each vertex's weights in decreasing order, so
                    // the block is sorted heaviest first before being written back.
                    w.Sort((a, b) => b.weight.CompareTo(a.weight));

                    for (var bi = 0; bi < def.JointCount; bi++)
                    {
                        bnw[(vi * def.JointCount) + bi] = w[bi];
                    }
                }

                // The bind poses are taken while the joints still hold their bind pose positions
                // and before the T-pose rotations below. Each one maps root space into that
                // joint's local space.
                var bps = new Matrix4x4[def.JointCount];
                for (var bi = 0; bi < def.JointCount; bi++)
                    bps[bi] = Bones[bi].transform.worldToLocalMatrix * root.transform.localToWorldMatrix;

                mesh.bindposes = bps;
                mesh.SetBoneWeights(bws, bnw);
                mesh.RecalculateBounds();
                mesh.RecalculateNormals();
                mesh.RecalculateTangents();
                mesh.RecalculateUVDistributionMetrics();

                var smr = root.AddComponent<SkinnedMeshRenderer>();
                smr.material = new
                (
                    Shader.Find("Universal Render Pipeline/Lit")
                );
                smr.bones = Bones.Select(g => g.transform).ToArray();
                smr.sharedMesh = mesh;
                // The root bone is the first joint found whose parent index is null.
                smr.rootBone = Bones[
                    def.ParentIndices.IndexOf
                    (
                        null
                    )
                ].transform;
            }

            // Applying the T-pose last leaves the mesh's bind poses untouched. The root gets the
            // T-pose position and each joint gets its local rotation.
            root.transform.localPosition = def.TPoseRootPosition;
            for (var bi = 0; bi < def.JointCount; bi++)
            {
                Bones[bi].transform.localRotation = def.TPoseRotations[bi];
            }
        }

        public void Dispose()
        {
            if (root) UnityEngine.Object.Destroy(root);
        }
    }
}

/*
 * Builds convex mesh colliders for a skinned character, one per transform under the hips bone, or
 * under the animator when it has no hips bone. BuildRigColliders first saves each skinned bone's
 * local pose and moves the bones to their bind pose. For each transform it then calls
 * CombineBoneMesh. That method cuts from each SkinnedMeshRenderer the vertices weighted to that
 * bone, merges the pieces in world space and rewrites them in the bone's local space. The saved
 * local poses are written back at the end, which relies on the renderer list and bone arrays being
 * the same as at capture.
 */
using System.Collections.Generic;
using System.Linq;

using Unity.Collections;
using UnityEngine;

namespace Brilemex
{
    public static class AnimatorColliderBuilder
    {
        /// <summary>
        /// Merges the pieces into one submesh and applies each instance's transform to its
        /// vertices. In CombineBoneMesh those matrices take the result to world space.
        /// </summary>
        private static Mesh MergeMeshes(
            IEnumerable<CombineInstance> instances
        )
        {
            Mesh mesh = new();
            mesh.CombineMeshes(instances.ToArray(), true, true);
            return mesh;
        }
        /// <summary>
        /// Returns a new mesh holding the shared-mesh vertices whose weight for the bone is above
        /// minWeight, plus the triangles whose three corners all qualify. Positions stay in the
        /// mesh's own space, and a bone the renderer doesn't use gives an empty mesh.
        /// </summary>
        private static Mesh ExtractBoneMesh(
            SkinnedMeshRenderer renderer,
            Transform bone,
            float minWeight = 0f
        )
        {
            int boneIndex = -1;

            // There is no break, so if the bone appears more than once in the array the last index
            // wins.
            for (int i = 0; i < renderer.bones.Length; i++)
            {
                if (renderer.bones[i] == bone)
                {
                    boneIndex = i;
                }
            }

            if (boneIndex == -1)
            {
                return new Mesh();
            }

            List<Vector3> vertices = new();
            List<int> triangles = new();
            List<int> vertexIndices = new();
            int vertexIndex = 0;
            // Bone weights for all vertices are stored end to end, and weightOffset is where the
            // current vertex's run starts. For example, per-vertex counts of 2, 3 and 1 give runs
            // starting at 0, 2 and 5.
            int weightOffset = 0;
            Mesh sharedMesh = renderer.sharedMesh;

            NativeArray<byte> bonesPerVertex =
                sharedMesh.GetBonesPerVertex();
            NativeArray<BoneWeight1> boneWeights =
                sharedMesh.GetAllBoneWeights();

            while (vertexIndex < sharedMesh.vertexCount)
            {
                byte weightCount =
                    bonesPerVertex[
                        vertexIndex
                    ];
                List<BoneWeight1> vertexWeights = new();
                for (int weightIndex = 0;
                    weightIndex <
                    weightCount;
                    weightIndex++
                )
                {
                    vertexWeights.Add(
                        boneWeights[
                            weightOffset
                                + weightIndex
                        ]
                    );
                }

                foreach (
                    BoneWeight1 weight in vertexWeights
                )
                {
                    // The comparison is strict, so with the default minWeight of 0 a zero-weight
                    // entry doesn't select the vertex.
                    if (
                        weight.weight
                            > minWeight
                        && weight.boneIndex == boneIndex
                    )
                    {
                        vertexIndices.Add(
                            vertexIndex
                        );
                    }
                }

                weightOffset += weightCount;
                vertexIndex++;
            }

            // The new vertex list keeps the order of vertexIndices, so new vertex k is original
            // vertex vertexIndices[k].
            Vector3[] meshVertices =
                sharedMesh.vertices;

            foreach (
                int index in vertexIndices
            )
            {
                vertices.Add(meshVertices[index]);
            }

            // The flag array gives constant-time membership tests for the triangle filter below.
            bool[] selected =
                new bool[sharedMesh.vertexCount];
            foreach (
                int index in vertexIndices
            )
            {
                selected[index] = true;
            }

            // The triangles array spans every submesh, so triangles from all submeshes end up in
            // one list.
            int[] meshTriangles =
                sharedMesh.triangles;
            for (int t = 0;
                t <
                meshTriangles.Length;
                t += 3
            )
            {
                // A triangle with any corner outside the selection is dropped, so the region's
                // border is left open.
                if (
                    selected[meshTriangles[t]]
                    && selected[meshTriangles[t + 1]]
                    && selected[meshTriangles[t + 2]]
                )
                {
                    // Old vertex numbers are remapped by their position in vertexIndices. With
                    // vertexIndices [4, 7, 9], triangle (7, 9, 4) becomes (1, 2, 0).
                    triangles.Add(vertexIndices.IndexOf(meshTriangles[t]));
                    triangles.Add(vertexIndices.IndexOf(meshTriangles[t + 1]));
                    triangles.Add(vertexIndices.IndexOf(meshTriangles[t + 2]));
                }
            }

            return new Mesh
            {
                name = "Mesh extracted from rig",
                vertices = vertices.ToArray(),
                triangles = triangles.ToArray(),
            };
        }
        /// <summary>
        /// Writes back the local poses from CaptureBonePoses by renderer and bone position, so it
        /// expects the same renderers in the same order with the same bone arrays. A bone shared by
        /// several renderers gets its saved value written once per renderer.
        /// </summary>
        private static void RestoreBonePoses(
            GameObject root,
            List<List<Pose>> poses
        )
        {
            SkinnedMeshRenderer[] renderers =
                root.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (
                int r = 0;
                r
                    < renderers.Length;
                r++
            )
            {
                for (
                    int b = 0;
                    b
                        < renderers[
                                r
                            ]
                            .bones.Length;
                    b++
                )
                {
                    Transform bone = renderers[
                            r
                        ]
                        .bones[b];
                    bone.localPosition =
                        poses[
                                r
                            ][b]
                            .position;
                    bone.localRotation =
                        poses[
                                r
                            ][b]
                            .rotation;
                }
            }
        }

        /// <summary>
        /// Puts each renderer's bones at the world pose their bind poses give under the renderer's
        /// current transform. A bone shared between renderers ends at the pose from the last
        /// renderer processed.
        /// </summary>
        private static void ResetToBindPose(GameObject root)
        {
            foreach (
                SkinnedMeshRenderer renderer in root.GetComponentsInChildren<SkinnedMeshRenderer>()
            )
            {
                Matrix4x4 rendererToWorld =
                    renderer.transform.localToWorldMatrix;

                Dictionary<Transform, Transform> parents = new(renderer.bones.Length);

                foreach (
                    Transform bone in renderer.bones
                )
                {
                    parents[bone] =
                        bone.parent;
                    // Detaching while keeping the world pose lets each bone be set in world space
                    // without carrying the bones below it along.
                    bone.SetParent(null, true);
                }

                for (
                    int i = 0;
                    i
                        < renderer.bones.Length;
                    i++
                )
                {
                    Transform bone =
                        renderer.bones[
                            i
                        ];

                    // The inverse bind pose maps bone space to mesh space at bind time.
                    // Multiplying by the renderer's local-to-world matrix gives the bone's world
                    // matrix, whose first three columns are the scaled axes and whose last column
                    // is the position.
                    Matrix4x4 boneMatrix =
                        rendererToWorld
                        * renderer.sharedMesh.bindposes[
                            i
                        ].inverse;

                    Vector3 axisX = new Vector3(
                        boneMatrix.m00,
                        boneMatrix.m10,
                        boneMatrix.m20
                    );
                    Vector3 axisY = new Vector3(
                        boneMatrix.m01,
                        boneMatrix.m11,
                        boneMatrix.m21
                    );
                    Vector3 axisZ = new Vector3(
                        boneMatrix.m02,
                        boneMatrix.m12,
                        boneMatrix.m22
                    );
                    Vector3 translation = new Vector3(
                        boneMatrix.m03,
                        boneMatrix.m13,
                        boneMatrix.m23
                    );

                    // The translation is multiplied by the bone's current absolute z scale divided
                    // by the length of the matrix z axis. When both are 1, the translation is used
                    // as is.
                    bone.position =
                        translation
                        * (
                            Mathf.Abs(bone.lossyScale.z)
                            / axisZ.magnitude
                        );

                    // A non-negative triple product means a right-handed basis, and the z and y
                    // axes give the rotation directly. A mirrored basis is not a pure rotation, so
                    // both axes are negated to get one.
                    bone.rotation =
                        Vector3.Dot(
                            Vector3.Cross(
                                axisX,
                                axisY
                            ),
                            axisZ
                        ) >= 0
                            ? Quaternion.LookRotation(
                                axisZ,
                                axisY
                            )
                            : Quaternion.LookRotation(
                                -axisZ,
                                -axisY
                            );
                }

                // Reattaching while keeping the world pose brings the hierarchy back with the bind
                // pose intact, now expressed as local values under the original parents.
                foreach (
                    Transform bone in renderer.bones
                )
                {
                    bone.SetParent(
                        parents[bone],
                        true
                    );
                }
            }
        }

        /// <summary>
        /// Records each skinned bone's local position and rotation, with one inner list per
        /// renderer in GetComponentsInChildren order. RestoreBonePoses reads the values back with
        /// the same indexing.
        /// </summary>
        private static List<List<Pose>> CaptureBonePoses(
            GameObject root
        )
        {
            List<List<Pose>> poses = new();
            SkinnedMeshRenderer[] renderers = root.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (
                int r = 0;
                r
                    < renderers.Length;
                r++
            )
            {
                poses.Add(new List<Pose>());
                for (
                    int b = 0;
                    b
                        < renderers[
                                r
                            ]
                            .bones.Length;
                    b++
                )
                {
                    Transform bone = renderers[
                            r
                        ]
                        .bones[b];
                    poses[r].Add(
                        new Pose(bone.localPosition, bone.localRotation)
                    );
                }
            }

            return poses;
        }

        /// <summary>
        /// The meshes are built while the bones are in bind pose, so each mesh lines up with its
        /// bone in that pose. The original pose is restored afterwards, and the colliders, as
        /// components on the bones, move with them.
        /// </summary>
        public static void BuildRigColliders(
            Animator animator,
            float weightThreshold = 0f
        )
        {
            List<List<Pose>> originalPoses = CaptureBonePoses(animator.gameObject);
            ResetToBindPose(animator.gameObject);

            Transform rootBone = animator.GetBoneTransform(HumanBodyBones.Hips);
            if (rootBone == null)
            {
                rootBone = animator.transform;
            }

            // The search covers rootBone itself and every descendant, skinned or not. A transform
            // with no weighted vertices still gets a collider with an empty mesh.
            foreach (
                Transform bone in rootBone.GetComponentsInChildren<Transform>()
            )
            {
                Mesh boneMesh =
                    CombineBoneMesh(
                        animator.gameObject,
                        bone,
                        weightThreshold
                    );
                boneMesh.name = bone.name;
                // Each call adds a new collider, so running this twice leaves two colliders on
                // each bone.
                MeshCollider collider = bone.gameObject.AddComponent<MeshCollider>();
                collider.sharedMesh = boneMesh;
                // With convex set, the collider covers the mesh's convex hull rather than its
                // exact surface.
                collider.convex = true;
            }

            RestoreBonePoses(
                animator.gameObject,
                originalPoses
            );
        }

        /// <summary>
        /// Vertices come from the unskinned shared meshes but are placed using the bone's current
        /// transform. The result therefore only matches the bone when it is in bind pose, which is
        /// why BuildRigColliders resets the bones first.
        /// </summary>
        public static Mesh CombineBoneMesh(
            GameObject root,
            Transform bone,
            float minWeight = 0f
        )
        {
            List<CombineInstance> instances = new();
            foreach (
                SkinnedMeshRenderer renderer in root.GetComponentsInChildren<SkinnedMeshRenderer>()
            )
            {
                instances.Add(
                    new CombineInstance
                    {
                        mesh = ExtractBoneMesh(
                            renderer,
                            bone,
                            minWeight
                        ),
                        transform = renderer.localToWorldMatrix,
                    }
                );
            }

            // The extracted pieces are in mesh space; the instance matrices take them to world
            // space, and ToLocalSpace then brings them into the bone's space.
            Mesh combined = ToLocalSpace(
                MergeMeshes(instances),
                bone
            );

            foreach (CombineInstance instance in instances)
            {
                // The merged mesh already holds copies of the per-renderer pieces, so those pieces
                // are no longer needed.
                Object.Destroy(instance.mesh);
            }

            combined.RecalculateBounds();
            // Normals and tangents are rebuilt because the extracted meshes carry only positions
            // and triangles.
            combined.RecalculateNormals();
            combined.RecalculateTangents();
            combined.Optimize();

            return combined;
        }
        /// <summary>
        /// Changes the given mesh in place and returns that same instance. InverseTransformPoint
        /// removes the space's position, rotation and scale from each vertex.
        /// </summary>
        private static Mesh ToLocalSpace(
            Mesh mesh,
            Transform space
        )
        {
            Vector3[] vertices = mesh.vertices;
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = space.InverseTransformPoint(vertices[i]);
            }

            mesh.vertices = vertices;

            return mesh;
        }
    }
}

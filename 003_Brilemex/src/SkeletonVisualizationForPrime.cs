/*
 * Builds a visible skeleton from a rig's transform hierarchy when the component is enabled.
 * OnEnable walks SourceProvider depth-first through VisualizeSkeleton, which adds a stretched bone
 * mesh and a joint sphere for each child and records them in a shared BoneEntry list. When
 * IsVLEnabled is set, BuildSkeletonMesh merges those pieces into one skinned mesh bound to the
 * rig's transforms, and the separate pieces are then destroyed. Finally the rig root is cloned,
 * and the clone loses its body renderer.
 */
#nullable enable
using System.Linq;
using System.Collections.Generic;
using JetBrains.Annotations;
using Unity.Collections;
using UnityEngine;

namespace Brilemex
{
    public sealed class SkeletonVisualizationForPrime : MonoBehaviour
    {
        [SerializeField] private Material MaterialBone = null!;
        [SerializeField] private Mesh MeshBone = null!;
        [SerializeField] private Transform SourceProvider = null!;
        [SerializeField] private Transform TargetObject = null!;
        [SerializeField] private Material MaterialExported = null!;

        [SerializeField] private bool IsVLEnabled = true;

        /// <summary>
        /// Links one rig transform to its generated sphere and bone filters; both filters are null
        /// for a Hips entry added without visuals.
        /// </summary>
        public sealed class BoneEntry
        {
            private readonly MeshFilter? boneFilter;    // bone
            private readonly MeshFilter? sphereFilter;  // sphere

            private readonly Transform boneTransform;

            /// <summary>
            /// Index in the entry list of the entry whose transform is this one's direct parent; it
            /// is -1 until BuildSkeletonMesh resolves it, and stays -1 if no entry matches.
            /// </summary>
            private int boneIndex = -1;

            public BoneEntry(
                [NotNull] Transform transform,
                [CanBeNull] MeshFilter? sphere,
                [CanBeNull] MeshFilter? bone)
            {
                boneTransform = transform;
                sphereFilter = sphere;
                boneFilter = bone;
            }
            [CanBeNull] public MeshFilter? BoneFilter => boneFilter;
            [CanBeNull] public MeshFilter? SphereFilter => sphereFilter;
            [NotNull] public Transform BoneTransform => boneTransform;
            public int BoneIndex { get => boneIndex; set => boneIndex = value; }
        }

        /// <summary>
        /// Appends entries in preorder, so a child's entry follows its parent's; scene object names
        /// are rewritten in place.
        /// </summary>
        private void VisualizeSkeleton(
            [NotNull] Transform tr,
            [NotNull] List<BoneEntry> entries)
        {
            tr.name = tr.name.Replace("mixamorig1:", "").Replace("_", "");
            if (tr.name == "Hips")
            {
                entries.Add(new BoneEntry(tr, null, null));
            }

            // childCount is read on each pass, and the bone and sphere objects created below
            // become children of tr, so the loop reaches them too; the name checks skip them so
            // they get no bones of their own.
            for (var i = 0; i < tr.childCount; i++)
            {
                var ch = tr.GetChild(i);
                ch.name = ch.name.Replace("mixamorig1:", "").Replace("_", "");  // Remove Mixamo prefix

                if (ch.name.EndsWith("Bone")) continue;
                if (ch.name.EndsWith("Sphere")) continue;
                if (ch.name == "Mask") continue;

                var obj = new GameObject($"{ch.name}Bone");
                obj.transform.SetParent(tr);
                var boneFilter = obj.AddComponent<MeshFilter>();
                boneFilter.mesh = MeshBone;
                var boneRenderer = obj.AddComponent<MeshRenderer>();
                boneRenderer.material = MaterialBone;

                var sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                sphere.name = ch.name + "Sphere";
                DestroyImmediate(sphere.GetComponent<Collider>());
                sphere.transform.SetParent(obj.transform, false);
                // Set before the parent is scaled, so with a joint distance of 0.5 the sphere ends
                // at world scale 0.1.
                sphere.transform.localScale = Vector3.one * 0.2f;
                sphere.layer = gameObject.layer;
                var sphereRenderer = sphere.GetComponent<MeshRenderer>();
                sphereRenderer.material = MaterialBone;

                var boneTransform = obj.transform;
                entries.Add(new BoneEntry(ch, sphere.GetComponent<MeshFilter>(), boneFilter));

                var ot = tr;
                var ct = ch;

                // Primitive
                boneTransform.position = ot.position;
                // Local z points from tr toward the child, and the uniform scale stretches
                // MeshBone along z by the joint distance; x and y grow by the same factor, which
                // the leg and foot cases in BuildSkeletonMesh narrow later.
                boneTransform.LookAt(ct, ot.up);
                boneTransform.localScale = Vector3.one * Vector3.Distance(ot.position, ct.position);

                // Keeping the world pose leaves the sphere centred on tr at its current size, but
                // it no longer follows later rescaling or destruction of the bone object.
                sphere.transform.SetParent(tr, true);
                VisualizeSkeleton(ch, entries);
            }
        }

        private void BuildSkeletonMesh(
            Transform ro,
            List<BoneEntry> entries)
        {
            // Enumerating a Transform yields its direct children, so the first entry i that lists
            // entries[j]'s transform becomes entries[j]'s parent index.
            for (var j = 0; j < entries.Count; j++)
            {
                for (var i = 0; i < entries.Count; i++)
                {
                    foreach (var tr in entries[i].BoneTransform)
                    {
                        if ((Transform)tr == entries[j].BoneTransform)
                        {
                            entries[j].BoneIndex = i;
                            break;
                        }
                    }
                    if (entries[j].BoneIndex != -1) break;
                }
            }

            var boneIndexes = new List<int>();
            var meshes = new List<CombineInstance>();

            // Filter + Scale
            for (var i = 0; i < entries.Count; i++)
            {
                if (entries[i].BoneTransform.name == "LeftLeg" ||
                    entries[i].BoneTransform.name == "RightLeg")
                {
                    // Only x and y change, so the segment length held in z is kept; the
                    // null-forgiving access requires that these names never belong to an entry
                    // without filters.
                    entries[i].BoneFilter!.transform.localScale = new Vector3(0.38f, 0.38f, entries[i].BoneFilter!.transform.localScale.z);
                }
                if (entries[i].BoneTransform.name == "LeftFoot" ||
                    entries[i].BoneTransform.name == "RightFoot")
                {
                    entries[i].BoneFilter!.transform.localScale = new Vector3(0.3f, 0.3f, entries[i].BoneFilter!.transform.localScale.z);
                }
                if (entries[i].SphereFilter != null)
                {
                    // Vertices are tagged in the same order as the CombineInstances, so
                    // boneIndexes lines up with the merged vertex order, and each piece follows
                    // the parent joint it starts from.
                    meshes.Add(new CombineInstance { mesh = entries[i].SphereFilter!.mesh, transform = entries[i].SphereFilter!.transform.localToWorldMatrix });

                    var ve = entries[i].SphereFilter!.mesh.vertices;
                    for (var j = 0; j < ve.Length; j++) boneIndexes.Add(entries[i].BoneIndex);
                }
                if (entries[i].BoneFilter != null)
                {
                    meshes.Add(new CombineInstance { mesh = entries[i].BoneFilter!.mesh, transform = entries[i].BoneFilter!.transform.localToWorldMatrix });

                    var ve = entries[i].BoneFilter!.mesh.vertices;
                    for (var j = 0; j < ve.Length; j++) boneIndexes.Add(entries[i].BoneIndex);
                }
            }

            // Generate mesh
            var mesh = new Mesh();
            // Merging into one submesh with each localToWorldMatrix applied gives world-space
            // vertices.
            mesh.CombineMeshes(meshes.ToArray(), true, true);
            var bonesPerVertex = new NativeArray<byte>(mesh.vertexCount, Allocator.Temp, NativeArrayOptions.ClearMemory);
            // Every vertex lists a weight for every bone; stored as a byte, this count is
            // meaningful for at most 255 entries.
            for (var i = 0; i < mesh.vertexCount; i++) bonesPerVertex[i] = (byte)entries.Count;
            var bw = new NativeArray<BoneWeight1>(mesh.vertexCount * entries.Count, Allocator.Temp, NativeArrayOptions.ClearMemory);
            var list = new List<BoneWeight1>(entries.Count);
            for (var i = 0; i < mesh.vertexCount; i++)
            {
                list.Clear();
                for (var j = 0; j < entries.Count; j++)
                {
                    var wt = bw[i * entries.Count + j];
                    wt.boneIndex = j;
                    wt.weight = boneIndexes[i] == j ? 1.0f : 0.0f;
                    list.Add(wt);
                }
                // Sorts weights in descending order, as SetBoneWeights expects: with three bones
                // and boneIndexes[i] = 1, the weights 0, 1, 0 become bone 1 at 1.0 followed by two
                // zero weights.
                list.Sort((by, @as) => by.weight == @as.weight ? 0 : by.weight < @as.weight ? 1 : -1);
                for (var j = 0; j < entries.Count; j++)
                {
                    bw[i * entries.Count + j] = list[j];
                }
            }
            var bindPoses = new Matrix4x4[entries.Count];
            for (var i = 0; i < entries.Count; i++)
            {
                // The merged vertices are in world space, so the bind poses are the bones' current
                // world-to-local matrices. The mesh stays bound to the current pose.
                bindPoses[i] = entries[i].BoneTransform.worldToLocalMatrix;
            }
            mesh.bindposes = bindPoses;
            mesh.SetBoneWeights(bonesPerVertex, bw);
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            mesh.RecalculateTangents();
            mesh.RecalculateUVDistributionMetrics(1e-9f);

            // Render mesh
            var go = new GameObject("SkeletonMesh") { transform = { parent = ro.Find("BodyMesh").parent } };
            // Find with a plain name looks only at ro's direct children, so the new object becomes
            // a child of ro at sibling index 1.
            go.transform.SetSiblingIndex(1);
            var smr = go.gameObject.AddComponent<SkinnedMeshRenderer>();
            smr.material = new Material(Shader.Find("Universal Render Pipeline/Lit"));
            smr.bones = entries.Select(g => g.BoneTransform).ToArray();
            smr.sharedMesh = mesh;
            smr.rootBone = entries[0].BoneTransform;
        }

        private void OnEnable()
        {
            // An empty named object serves as a marker in the hierarchy.
            new GameObject("----- UNITY ----- ");

            TargetObject.SetAsLastSibling();

            var entries = new List<BoneEntry>();
            VisualizeSkeleton(SourceProvider, entries);
            // The first entry's parent is treated as the rig root and must have a direct child
            // named BodyMesh with a SkinnedMeshRenderer.
            var ro = entries[0].BoneTransform.parent;
            ro.Find("BodyMesh").GetComponent<SkinnedMeshRenderer>().material = MaterialExported;
            if (IsVLEnabled)
            {
                // This call must come before the destroys below because it reads the filters'
                // meshes and matrices; spheres no longer sit under bone objects, so each is
                // destroyed separately.
                BuildSkeletonMesh(ro, entries);
                foreach (var b in entries)
                {
                    if (b.BoneFilter != null)
                        DestroyImmediate(b.BoneFilter.gameObject);
                    if (b.SphereFilter != null)
                        DestroyImmediate(b.SphereFilter.gameObject);
                }
            }

            new GameObject("----- EXPORT ----- ");

            // The clone is taken after the skeleton mesh is added, so it includes that mesh when
            // one was built; the name is reset to drop the suffix that Instantiate adds.
            var exportedBody = Instantiate(ro);
            exportedBody.name = ro.name;
            // Destroy removes the clone's body renderer at the end of the frame.
            Destroy(exportedBody.Find("BodyMesh").GetComponent<SkinnedMeshRenderer>());
        }
    }
}

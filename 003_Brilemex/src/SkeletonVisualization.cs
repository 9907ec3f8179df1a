/*
 * Draws a skeleton for the object's descendants in edit mode as well as play mode. Each frame it
 * walks the hierarchy depth first and keeps one hidden, unsaved visual per child transform,
 * stretched from the parent to that child and marked by a small sphere. Visuals are stored in a
 * dictionary keyed by the child transform. All of them are destroyed when the component is
 * disabled or the hierarchy shrinks, and they are rebuilt lazily on the next pass.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex {
    [ExecuteAlways]
    public sealed class SkeletonVisualization : MonoBehaviour {
        [SerializeField]
        Material material;

        [SerializeField]
        Mesh mesh;

        /// <summary>
        /// Transform count from the last pass. A drop means bones were removed, and since stale
        /// entries are not picked out one by one, the whole dictionary is rebuilt.
        /// </summary>
        int lastHierarchyCount;

        readonly Dictionary<Transform, BoneVisual> boneVisuals =
            new Dictionary<Transform, BoneVisual>();

        /// <summary>
        /// DestroyImmediate is needed because this also runs outside play mode, where Destroy is
        /// deferred, and the hidden visuals are never saved with the scene.
        /// </summary>
        void Clear() {
            foreach (KeyValuePair<Transform, BoneVisual> kvp in boneVisuals) {
                DestroyImmediate(kvp.Value.Container.gameObject);
            }

            boneVisuals.Clear();
        }

        void OnDisable() {
            Clear();
        }

        void OnEnable() {
            Update();
        }

        void Update() {
            Update(transform);
        }

        void Update(Transform parent) {
            if (transform.hierarchyCount < lastHierarchyCount) {
                Clear();
            }

            lastHierarchyCount = transform.hierarchyCount;
            for (int i = 0; i < parent.childCount; i++) {
                Transform child = parent.GetChild(i);
                if (!boneVisuals.TryGetValue(child, out BoneVisual state)) {
                    GameObject gameObject = new GameObject(nameof(SkeletonVisualization)) {
                        hideFlags = HideFlags.HideAndDontSave,
                        layer = this.gameObject.layer
                    };

                    MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
                    meshFilter.mesh = mesh;
                    MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
                    meshRenderer.material = material;

                    GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    sphere.hideFlags = HideFlags.HideAndDontSave;
                    sphere.name = $"{parent.name} Sphere";
                    // The primitive comes with a collider, which is removed so the marker takes no
                    // part in physics.
                    DestroyImmediate(sphere.GetComponent<Collider>());
                    sphere.transform.SetParent(gameObject.transform, false);
                    sphere.transform.localScale = Vector3.one * 0.2f;
                    sphere.layer = this.gameObject.layer;
                    MeshRenderer sphereMeshRenderer = sphere.GetComponent<MeshRenderer>();
                    sphereMeshRenderer.material = material;

                    boneVisuals[child] = new BoneVisual {
                        Container = gameObject.transform,
                        Filter = meshFilter,
                        BodyRenderer = meshRenderer,
                        SphereRenderer = sphereMeshRenderer
                    };
                    state = boneVisuals[child];
                }

                Transform origin = parent;
                Transform target = child;
                // The container sits on the parent and faces the child. Its uniform scale is the
                // bone length: a child 0.5 units away gives scale 0.5, which also shrinks the 0.2
                // sphere to 0.1 in world size.
                state.Container.position = origin.position;
                state.Container.LookAt(target, origin.up);
                state.Container.localScale =
                    Vector3.one * Vector3.Distance(origin.position, target.position);
                // An inactive child hides its visual but keeps its dictionary entry.
                state.Container.gameObject.SetActive(child.gameObject.activeInHierarchy);

                Update(child);
            }
        }

        public static SkeletonVisualization Attach(GameObject target,
            Mesh                                             mesh, Material material) {
            SkeletonVisualization skeletonVisualization = target.AddComponent<SkeletonVisualization>();
            skeletonVisualization.mesh = mesh;
            skeletonVisualization.material = material;
            return skeletonVisualization;
        }
        /// <summary>
        /// Stored by value in the dictionary. Its fields are references, so the copy read in Update
        /// still moves the real objects.
        /// </summary>
        struct BoneVisual {
            public MeshFilter   Filter;
            public MeshRenderer BodyRenderer;
            public MeshRenderer SphereRenderer;
            public Transform    Container;
        }
    }
}

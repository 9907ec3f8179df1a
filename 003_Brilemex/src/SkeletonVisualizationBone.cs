/*
 * Draws one skeleton bone as a mesh stretched from one transform toward another.
 * CreateVisualization builds the object under root with a mesh, renderer and convex collider, and
 * sizes it once through UpdateLength. Each LateUpdate then moves it to the bone and aims it at the
 * target, but its length changes only when UpdateLength is called again.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
   public sealed class SkeletonVisualizationBone : MonoBehaviour
   {
      private Transform visualTransform, targetBone;
      private Material material;
      private Mesh mesh;
      private MeshFilter meshFilter;
      private MeshRenderer meshRenderer;
      private Transform meshTransform;

      /// <param name="root">The transform under which to put our bone object</param>
      /// <param name="m">The mesh to use to create the surface</param>
      /// <param name="material">The material to use for the surface</param>
      /// <param name="bone">The bone to draw from</param>
      /// <param name="target">The bone to point towards</param>
      public static void CreateVisualization([NotNull] Transform root, [NotNull] Mesh m, [NotNull] Material material, [NotNull] Transform bone, [NotNull] Transform target)
      {
         var go = new GameObject(bone.name)
         {
            transform =
            {
               parent = root
            },
            layer = 23
         };
         var skeletonVisualizationBone = go.AddComponent<SkeletonVisualizationBone>();
         skeletonVisualizationBone.mesh = m;
         skeletonVisualizationBone.material = material;
         skeletonVisualizationBone.visualTransform = skeletonVisualizationBone.transform;
         // meshTransform holds the source bone that LateUpdate follows, while visualTransform is
         // this object's own transform.
         skeletonVisualizationBone.meshTransform = bone;
         skeletonVisualizationBone.targetBone = target;
         skeletonVisualizationBone.meshFilter = skeletonVisualizationBone.gameObject.AddComponent<MeshFilter>();
         skeletonVisualizationBone.meshRenderer = skeletonVisualizationBone.gameObject.AddComponent<MeshRenderer>();
         skeletonVisualizationBone.meshRenderer.material = skeletonVisualizationBone.material;
         var sharedMesh = skeletonVisualizationBone.mesh;
         skeletonVisualizationBone.meshFilter.mesh = sharedMesh;
         skeletonVisualizationBone.UpdateLength();
         go.AddComponent<MeshCollider>().convex = true;
      }

      private void LateUpdate()
      {
         // If either bone is destroyed, the object stays where it last was.
         if (meshTransform == null || targetBone == null)
            return;
         visualTransform.position = meshTransform.position;
         // Aims local z at the target with the bone's up as the hint, so the mesh's z axis runs
         // along the bone.
         visualTransform.LookAt(targetBone, meshTransform.up);
      }

      public void UpdateLength()
      {
         var d = Vector3.Distance(meshTransform.position, targetBone.position);
         // Length is the full distance and width is d/((d+0.5)²+1): d=1 gives 1/3.25 ≈ 0.31, which
         // is near the peak reached at d≈1.12, and longer bones get thinner.
         var i = (d + 0.5f) * (d + 0.5f) + 1;
         visualTransform.localScale = new Vector3(d / i, d / i, d);
      }
   }
}

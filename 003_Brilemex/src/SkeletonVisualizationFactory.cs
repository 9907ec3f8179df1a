/*
 * Builds a skeleton overlay for an animated hierarchy: one bone visualization for each parent and
 * child transform pair that both pass TabAvatarMappings.IsNotDuplicateGeometry, all gathered under
 * a new object placed beside the animator under the same parent.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    public static class SkeletonVisualizationFactory
    {
        [CanBeNull]
        public static GameObject CreateSkeletonVisualization([CanBeNull] Animator animator)
        {
            // A null animator logs an error and returns null instead of an object.
            if (animator == null)
            {
                Debug.LogError("Animator is null");
                return null;
            }

            var skeletonVisualizationGo = new GameObject(animator.name + "SkeletonVisualization")
            {
                transform = {parent = animator.transform.parent},
                layer = 23
            };

            // The loaded material is recoloured red before any bone uses it.
            var material = Resources.Load<Material>("boneMaterial");
            material.color = Color.red;
            var mesh = Resources.Load<Mesh>("boneMesh");

            // Parents come from every active transform below and including the animator, while
            // children are only direct ones, so each bone spans a single parent to child link.
            foreach (Transform trans in animator.GetComponentsInChildren<Transform>())
            {
                if (TabAvatarMappings.IsNotDuplicateGeometry(trans.gameObject, animator.gameObject))
                {
                    for (int i = 0; i < trans.childCount; ++i)
                    {
                        Transform childTrans = trans.GetChild(i);

                        if (TabAvatarMappings.IsNotDuplicateGeometry(childTrans.gameObject,
                                animator.gameObject))
                        {
                            SkeletonVisualizationBone.CreateVisualization(skeletonVisualizationGo.transform, mesh,
                                material, trans, childTrans);
                        }
                    }
                }
            }

            return skeletonVisualizationGo;
        }
    }
}

using UnityEngine;
using System;
using System.Linq;

namespace Brilemex
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Depth-first search: a match deep under an earlier child wins over a later direct child;
        /// returns null if nothing matches.
        /// </summary>
        public static Transform FindChildRecursive(this Transform container, string search)
        {
            foreach (Transform child in container)
            {
                // Contains is an ordinal, case-sensitive substring match, so partial names also
                // match.
                if (child.name.Contains(search)) return child;
                var found = child.FindChildRecursive(search);
                if (found != null) return found;
            }
            return null;
        }
        /// <summary>
        /// Depth-first search for a transform whose name equals name exactly (or ignoring case);
        /// the container itself counts. Returns null if nothing matches.
        /// </summary>
        public static Transform FindChild(this Transform container, string name, bool ignoreCase)
        {
            if (string.Equals(container.name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return container;
            foreach (Transform child in container)
            {
                var found = child.FindChild(name, ignoreCase);
                if (found != null) return found;
            }
            return null;
        }

        public static void DestroyChildren(this Transform container)
        {
            // The children are listed first, because destroying while iterating the transform
            // would skip some.
            foreach (var child in container.Cast<Transform>().ToList())
                UnityEngine.Object.Destroy(child.gameObject);
        }

        public static Pose GetWorldPose(this Transform transform) => new Pose(transform.position, transform.rotation);

        public static void SetWorldPose(this Transform transform, Pose pose) => transform.SetPositionAndRotation(pose.position, pose.rotation);
    }
}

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
    }
}

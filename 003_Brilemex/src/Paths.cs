/*
 * Caches Unity's persistent data path in a static field so later reads reuse the stored value.
 */
using UnityEngine;

namespace Brilemex
{
    public static class Paths
    {
        private static string persistentDataPath;

        public static string PersistentDataPath =>
            persistentDataPath ?? (persistentDataPath = Application.persistentDataPath);

        /// <summary>
        /// Unity calls this after assemblies load, before the first scene, so the cache is normally
        /// filled early.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
        public static void Initialize()
        {
            persistentDataPath = Application.persistentDataPath;
        }
    }
}

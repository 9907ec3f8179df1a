using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Remembers, in PlayerPrefs, which one-time screens the user has already seen.
    /// </summary>
    public static class IntegrityChecker
    {
        public enum IntegrityResult
        {
            Welcome
        }

        public static bool IsShown(IntegrityResult screen) => PlayerPrefs.GetInt("Shown/" + screen, 0) == 1;

        public static void MarkShown(IntegrityResult screen)
        {
            PlayerPrefs.SetInt("Shown/" + screen, 1);
            PlayerPrefs.Save();
        }
    }
}

using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Maximizes the player window once at startup, then removes itself.
    /// </summary>
    public sealed class MaximizeWindowOnStartup : MonoBehaviour
    {
        private void Start()
        {
            Screen.fullScreenMode = FullScreenMode.MaximizedWindow;
            Destroy(gameObject);
        }
    }
}

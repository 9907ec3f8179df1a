// Stand-in for the Unity engine: scenes; loading one hands its name to the player's scene loader (PlayerLoop.SceneLoader).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public bool IsValid() => name != null;
        public bool isLoaded => name != null;
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        static Scene s_Active = new Scene("");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => s_Active;

        /// <summary>Loads the scene at the start of the next frame: the objects of the current scene are destroyed
        /// (all but those kept by DontDestroyOnLoad) and the player builds the named scene.</summary>
        public static void LoadScene(string sceneName) => PlayerLoop.RequestScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => PlayerLoop.RequestScene(sceneName);

        internal static void SetActive(string name)
        {
            var old = s_Active;
            s_Active = new Scene(name);
            activeSceneChanged?.Invoke(old, s_Active);
        }

        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
    }
}

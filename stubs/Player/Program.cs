// Stand-in for the Unity player: runs the program's start hooks, builds each scene's root objects from the program's own classes, and runs frames until Application.Quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Brilemex;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Program
    {
        /// <summary>The scene the player loads first unless this environment setting names another ("Main").</summary>
        public const string FirstSceneVariable = "BRILEMEX_FIRST_SCENE";

        static volatile bool s_Dismiss, s_InputClosed;

        public static int Main(string[] args)
        {
            PlayerLoop.SceneLoader = Scenes.Load;
            PlayerLoop.RunInitializeHooks(new[] { typeof(ModulesRoot).Assembly });
            var first = Environment.GetEnvironmentVariable(FirstSceneVariable);
            SceneManager.LoadScene(string.IsNullOrEmpty(first) ? Scenes.First : first);
            new Thread(ReadConsole) { IsBackground = true }.Start();
            ErrorPanel shown = null;
            while (!PlayerLoop.HasQuit)
            {
                PlayerLoop.RunFrame();
                shown = ShowMessages(shown);
                Thread.Sleep(5);
            }
            return PlayerLoop.ExitCode;
        }

        // The console is the player's screen for the program's message panel: its text is printed, and a line of input
        // (or the end of input) presses its OK button.
        static ErrorPanel ShowMessages(ErrorPanel shown)
        {
            var panel = Object.FindObjectsByType<ErrorPanel>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).FirstOrDefault();
            if (panel == null) return null;
            var texts = panel.GetComponentsInChildren<TMP_Text>(true);
            if (panel != shown) Console.WriteLine($"[{Text(texts, "titleText")}] {Text(texts, "messageText")}");
            if (!s_Dismiss && !s_InputClosed) return panel;
            s_Dismiss = false;
            panel.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == "okButton")?.onClick.Invoke();
            return null;
        }

        static string Text(TMP_Text[] texts, string name) => texts.FirstOrDefault(t => t.name == name)?.text;

        static void ReadConsole()
        {
            try { while (Console.In.ReadLine() != null) s_Dismiss = true; }
            catch (Exception) { }
            s_InputClosed = true;
        }
    }

    /// <summary>Builds a scene's root objects: only the program's classes, names and serialized references that the
    /// scene's own Awake/Start look up; the program's code builds the rest.</summary>
    static class Scenes
    {
        public const string First = "ModulesRoot";

        public static void Load(string name)
        {
            switch (name)
            {
                case First: ModulesScene(); break;
                default: Debug.LogError($"Scene '{name}' couldn't be loaded: the player doesn't know it."); break;
            }
        }

        // The first scene: the GPU check and module download, with its message and loading panels.
        static void ModulesScene()
        {
            var root = Root("ModulesRoot");
            root.AddComponent<ModulesRoot>();
            Child<ErrorPanel>(root, "ErrorPanel", false);
            Child<LoadingBarPopUpPanel>(root, "LoadingBarPopUpPanel", false);
            root.SetActive(true);
        }

        /// <summary>An inactive root object; activate it once its children and references are set.</summary>
        static GameObject Root(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            return go;
        }

        /// <summary>A child object with the component, its serialized references filled with blank objects.</summary>
        static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(active);
            go.transform.SetParent(parent.transform, false);
            var c = go.AddComponent<T>();
            Wire(c, 1);
            return c;
        }

        static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type> { [typeof(TMP_Text)] = typeof(TextMeshProUGUI) };

        /// <summary>Sets each unset serialized object reference of the component (public or [SerializeField] fields) to a
        /// new child object named after the field; the program's own components among them get theirs too, to depth.</summary>
        static void Wire(Component c, int depth)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (f.GetValue(c) is Object o && o != null) continue;
                    var type = Concrete.TryGetValue(f.FieldType, out var k) ? k : f.FieldType;
                    if (type == typeof(GameObject))
                        f.SetValue(c, Blank(c, f.Name));
                    else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform))
                    {
                        var made = type == typeof(RectTransform) ? Blank(c, f.Name).transform : Blank(c, f.Name).AddComponent(type);
                        f.SetValue(c, made);
                        if (depth > 0 && type.Assembly == typeof(ModulesRoot).Assembly) Wire(made, depth - 1);
                    }
                }
        }

        static GameObject Blank(Component owner, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}

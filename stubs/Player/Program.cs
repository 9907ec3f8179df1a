// Stand-in for the Unity player: runs the program's start hooks, builds each scene's root objects from the program's own classes, and runs frames until Application.Quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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
            // The GPU: the device stand-in nvidia-smi (stubs/Devices) is on PATH for the processes the program starts.
            Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + Path.PathSeparator + Path.Combine(AppContext.BaseDirectory, "Devices"));
            PlayerLoop.SceneLoader = Scenes.Load;
            PlayerLoop.RunInitializeHooks(new[] { Scenes.Program });
            var first = Environment.GetEnvironmentVariable(FirstSceneVariable);
            // The install's files beside the data folder, for every start: the application's Force/modules folder.
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Force", "modules"));
            if (first == "Main") InstallWorker();
            SceneManager.LoadScene(string.IsNullOrEmpty(first) ? Scenes.First : first);
            new Thread(ReadConsole) { IsBackground = true }.Start();
            Component shown = null;
            while (!PlayerLoop.HasQuit)
            {
                PlayerLoop.RunFrame();
                shown = ShowMessages(shown);
                Thread.Sleep(5);
            }
            return PlayerLoop.ExitCode;
        }

        // "Main" first stands for an install whose modules are in place: the worker stand-in (stubs/Worker) as the
        // modules' Python.
        static void InstallWorker()
        {
            var python = Path.Combine(Application.persistentDataPath, "Modules", "Installed", "Python", "python");
            Directory.CreateDirectory(Path.GetDirectoryName(python));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Worker", "python"), python, true);
            File.SetUnixFileMode(python, File.GetUnixFileMode(python) | UnixFileMode.UserExecute);
            InstallVideoModule(Path.GetDirectoryName(Path.GetDirectoryName(python)));
        }

        // The "video" module's ffmpeg.exe and ffprobe.exe are Debian's ffmpeg and ffprobe (found on PATH), linked under
        // those names; the worker stand-in's SAM 3D Body root is the Geppetto3 folder with its sam_3d_body folder.
        static void InstallVideoModule(string modules)
        {
            Directory.CreateDirectory(Path.Combine(modules, "Geppetto3", "sam_3d_body"));
            foreach (var tool in new[] { "ffmpeg", "ffprobe" })
            {
                var found = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator).Select(d => Path.Combine(d, tool)).FirstOrDefault(File.Exists);
                var link = Path.Combine(modules, tool + ".exe");
                if (found == null) continue;
                File.Delete(link);
                File.CreateSymbolicLink(link, found);
            }
        }

        // The console is the player's screen for the program's message panel: its text is printed, and a line of input
        // (or the end of input) presses its OK button.
        static Component ShowMessages(Component shown)
        {
            var panel = Scenes.Find("ErrorPanel") is Type type ? (Component)Object.FindAnyObjectByType(type) : null;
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

        /// <summary>The program (Unity's Assembly-CSharp). Scenes name its classes, as Unity's scene files do.</summary>
        public static readonly Assembly Program = Assembly.Load("Brilemex");

        public static Type Find(string name) => Program.GetType("Brilemex." + name);

        static Type Class(string name) => Find(name) ?? throw new InvalidOperationException($"The program's class {name} is not in the build.");

        public static void Load(string name)
        {
            try
            {
                switch (name)
                {
                    case First: ModulesScene(); break;
                    case "Main": MainScene(); break;
                    default: throw new InvalidOperationException("The player doesn't know it.");
                }
            }
            catch (InvalidOperationException e)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: {e.Message}");
                Application.Quit(1);
            }
        }

        // The first scene: the GPU check and module download, with its message and loading panels.
        static void ModulesScene()
        {
            var root = Root("ModulesRoot");
            root.AddComponent(Class("ModulesRoot"));
            Child(root, "ErrorPanel", false);
            Child(root, "LoadingBarPopUpPanel", false);
            root.SetActive(true);
        }

        // "Main": the project and its screens. CurrentProject's Awake finds "FlatUI" (with "Top" and "Timeline") and the
        // timeline's 2D camera by path; its serialized references and those of FlatUI and Preface are set before activation.
        static void MainScene()
        {
            s_Shared.Clear();
            var flatUi = Root("FlatUI");
            Blank(flatUi.transform, "Top");
            Blank(flatUi.transform, "Timeline");
            var cameras = Root("UI Cameras");
            var holder = Blank(Blank(cameras.transform, "Edit cameras 2D").transform, "Timeline Camera Holder 2D");
            holder.AddComponent<Camera>();
            var timelineCamera = holder.AddComponent(Class("UnityLikeCamera"));
            Wire(timelineCamera);
            var root = Root("CurrentProject");
            var project = root.AddComponent(Class("CurrentProject"));
            s_Shared[project.GetType()] = project;
            var ui = flatUi.AddComponent(Class("FlatUI"));
            s_Shared[ui.GetType()] = ui;
            Wire(ui);
            Wire(project);
            // The prompts find their panels among their children.
            var prompts = (Component)ui.GetType().GetProperty("Notifications").GetValue(ui);
            foreach (var panel in new[] { "DialogPanel", "ErrorPanel", "UpdateAvailablePanel" }) Child(prompts.gameObject, panel, false);
            // The quit prompt for unsaved changes; its window starts hidden.
            var askToSave = Child(flatUi, "AskToSaveOnQuit");
            askToSave.transform.Find("exitGO").gameObject.SetActive(false);
            // Each viewport camera renders through the Camera on its gizmo transform (UnityLikeCamera.MainCamera).
            var cameraType = Class("UnityLikeCamera");
            var gizmo = cameraType.GetField("_gizmoTransformToRotate", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var camera in Object.FindObjectsByType(cameraType, FindObjectsInactive.Include, FindObjectsSortMode.None))
                if (gizmo?.GetValue(camera) is Transform t && t.GetComponent<Camera>() == null) t.gameObject.AddComponent<Camera>();
            // The start's overlays are saved hidden; Preface opens the one the licence flow needs.
            foreach (var overlay in new[] { "LegalOverlayPanel", "LicenseOverlayPanel", "OnboardingOverlayPanel" })
                foreach (var o in Object.FindObjectsByType(Class(overlay), FindObjectsInactive.Include, FindObjectsSortMode.None))
                    ((Component)o).gameObject.SetActive(false);
            cameras.SetActive(true);
            flatUi.SetActive(true);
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
        static Component Child(GameObject parent, string className, bool active = true)
        {
            var go = new GameObject(className, typeof(RectTransform));
            go.SetActive(active);
            go.transform.SetParent(parent.transform, false);
            var c = go.AddComponent(Class(className));
            Wire(c);
            return c;
        }

        // The scene's one instance of these classes: a reference of that type points at it instead of a new object.
        static readonly Dictionary<Type, Component> s_Shared = new Dictionary<Type, Component>();

        static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type> { [typeof(TMP_Text)] = typeof(TextMeshProUGUI) };

        /// <summary>Sets each unset serialized object reference of the component (public or [SerializeField] fields) to a
        /// new child object named after the field; a component of the program's own made so is the scene's one instance of
        /// its class, and gets its references too.</summary>
        static void Wire(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (f.GetValue(c) is Object o && o != null) continue;
                    if (f.FieldType.IsArray && f.GetValue(c) == null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    if (s_Shared.TryGetValue(f.FieldType, out var shared)) { f.SetValue(c, shared); continue; }
                    var type = Concrete.TryGetValue(f.FieldType, out var k) ? k : f.FieldType;
                    if (type == typeof(GameObject))
                        f.SetValue(c, Blank(c.transform, f.Name));
                    else if (type == typeof(Transform))
                        f.SetValue(c, Blank(c.transform, f.Name).transform);
                    else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        var go = Blank(c.transform, f.Name);
                        var made = type == typeof(RectTransform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
                        f.SetValue(c, made);
                        if (type.Assembly == Program) { s_Shared[type] = made; Wire(made); }
                    }
                }
        }

        static GameObject Blank(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}

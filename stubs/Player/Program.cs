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
            PlayerLoop.SceneLoader = Scenes.Load;
            PlayerLoop.RunInitializeHooks(new[] { Scenes.Program });
            var first = Environment.GetEnvironmentVariable(FirstSceneVariable);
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
        // modules' Python, and the application's Force/modules folder.
        static void InstallWorker()
        {
            var python = Path.Combine(Application.persistentDataPath, "Modules", "Installed", "Python", "python");
            Directory.CreateDirectory(Path.GetDirectoryName(python));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Worker", "python"), python, true);
            File.SetUnixFileMode(python, File.GetUnixFileMode(python) | UnixFileMode.UserExecute);
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Force", "modules"));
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
            var events = Root("EventSystem");
            events.AddComponent<UnityEngine.EventSystems.EventSystem>();
            events.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
            events.SetActive(true);
            var flatUi = Root("FlatUI");
            flatUi.AddComponent<Canvas>();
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
            // The menu's File tab holds the project's buttons and the imports.
            foreach (var files in Object.FindObjectsByType(Class("FileTab"), FindObjectsInactive.Include, FindObjectsSortMode.None))
                foreach (var tab in new[] { "TabProject", "TabImportOwnAssets" }) Child(((Component)files).gameObject, tab);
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

        // The classes the program looks up as the scene's one instance (FindAnyObjectByType, and FlatUI and
        // CurrentProject themselves): a reference of such a type points at that instance. Every other reference gets its own object.
        static readonly HashSet<string> SceneInstances = new HashSet<string> {
            "CurrentProject", "FlatUI", "TimelinePlayback", "TimelinePanel", "TakePlayback", "TakesPanel", "CamerasPanel", "TransformGizmo",
            "NotificationsAndPrompts", "ConfirmVideoConversionPanel", "AddAnnotationPanel", "EditAnnotationPanel" };

        static readonly Dictionary<Type, Component> s_Shared = new Dictionary<Type, Component>();

        static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type> { [typeof(TMP_Text)] = typeof(TextMeshProUGUI) };

        // A reference whose field is of a base class, and the program's class the scene puts there.
        static readonly Dictionary<string, string> FieldClasses = new Dictionary<string, string> { ["ClipContextPanel.poseExtractionTab"] = "TabPoseExtraction" };

        // Prefab references the field's name doesn't tell, and the components on a prefab that its users read with GetComponent.
        static readonly HashSet<string> PrefabFields = new HashSet<string> {
            "TimelinePanel.salientPoseIndicator", "TimelinePanel.pelvisIndicator", "TimelinePanel.trackHeaderEnd", "TimelinePanel.trackHeaderReach",
            "UITrackHeaderEnd.hiddenTrackHeaderPanel" };
        static readonly Dictionary<string, Type[]> PrefabParts = new Dictionary<string, Type[]> {
            ["TimelinePanel.salientTrackPrefab"] = new[] { typeof(Image) }, ["TimelineInOutMarkersPanel.inPrefab"] = new[] { Class("OnHoverPrefabTooltip") } };

        // Objects of their own at the scene's root, awake before the panels that reference them.
        static readonly HashSet<string> RootObjects = new HashSet<string> { "DirectionalLightController" };

        static int s_InPrefab;

        static string FieldName(FieldInfo f) => f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;

        static bool IsPrefab(FieldInfo f) => f.Name.Contains("prefab", StringComparison.OrdinalIgnoreCase) || PrefabFields.Contains(f.DeclaringType.Name + "." + f.Name)
            || f.GetCustomAttributes<UnityEngine.Serialization.FormerlySerializedAsAttribute>().Any(a => a.oldName.Contains("Prefab"));

        /// <summary>Sets each unset serialized object reference of the component (public or [SerializeField] fields): a prefab
        /// gets an object outside the scene, the scene's one instance of a class is shared, a reference to a class that holds
        /// the component is that holder, and any other gets a new child object named after the field. A component of the
        /// program's own made so gets its references too. A navigator holds the tabs its owner references.</summary>
        static void Wire(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (f.GetValue(c) is Object o && o != null) continue;
                    if (f.FieldType.IsArray && f.GetValue(c) == null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var type = FieldClasses.TryGetValue(t.Name + "." + f.Name, out var named) ? Class(named) : Concrete.TryGetValue(f.FieldType, out var k) ? k : f.FieldType;
                    if (IsPrefab(f)) { f.SetValue(c, Prefab(t.Name + "." + f.Name, FieldName(f), type)); continue; }
                    if (s_Shared.TryGetValue(type, out var shared)) { f.SetValue(c, shared); continue; }
                    if (type.Assembly == Program && Holder(c.transform, type) is Component holder) { f.SetValue(c, holder); continue; }
                    if (type == typeof(GameObject))
                        f.SetValue(c, Blank(c.transform, FieldName(f)));
                    else if (type == typeof(Transform))
                        f.SetValue(c, Blank(c.transform, FieldName(f)).transform);
                    else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                        f.SetValue(c, Make(RootObjects.Contains(type.Name) ? new GameObject(type.Name, typeof(RectTransform)) : Blank(c.transform, FieldName(f)), type));
                }
            // The navigator's tabs are scene data: those its owner references, hidden until the navigator shows one.
            var navigator = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(c)).FirstOrDefault(v => v?.GetType().Name == "MenuNavigator");
            var tabs = Fields(c).Select(f => f.GetValue(c)).Where(v => Class("Tab").IsInstanceOfType(v) && v != c).Cast<Component>().Distinct().ToArray();
            if (navigator == null || tabs.Length == 0) return;
            var array = Array.CreateInstance(Class("Tab"), tabs.Length);
            for (var i = 0; i < tabs.Length; i++) { array.SetValue(tabs[i], i); tabs[i].gameObject.SetActive(false); }
            navigator.GetType().GetField("tabs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(navigator, array);
        }

        static Component Holder(Transform t, Type type) => t == null ? null : t.GetComponent(type) ?? Holder(t.parent, type);

        static IEnumerable<FieldInfo> Fields(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }

        static Component Make(GameObject go, Type type)
        {
            var made = type == typeof(RectTransform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
            if (made is ScrollRect scroll) scroll.content = Blank(go.transform, "Content").transform as RectTransform;
            if (type.Assembly != Program) return made;
            if (SceneInstances.Contains(type.Name) && s_InPrefab == 0) s_Shared[type] = made;
            Wire(made);
            return made;
        }

        /// <summary>A prefab: an object outside the scene holding the referenced component and those its users read.</summary>
        static Object Prefab(string field, string name, Type type)
        {
            if (field == "CurrentProject.PrimePrefab") return Prime();
            var go = PlayerLoop.CreatePrefab(name);
            go.AddComponent<RectTransform>();
            foreach (var part in PrefabParts.TryGetValue(field, out var parts) ? parts : Type.EmptyTypes) go.AddComponent(part);
            if (type == typeof(GameObject)) return go;
            s_InPrefab++;
            try { return Make(go, type); }
            finally { s_InPrefab--; }
        }

        /// <summary>The default character "Prime" is art the tree doesn't hold; its placeholder is a blank humanoid: bones
        /// with Unity's human bone names in a T-pose, an Animator with their Avatar, no mesh.</summary>
        static GameObject Prime()
        {
            var prime = PlayerLoop.CreatePrefab("Prime");
            var bones = new List<string>();
            Transform Chain(Transform parent, params (string name, float x, float y)[] chain)
            {
                foreach (var (name, x, y) in chain)
                {
                    var bone = new GameObject(name).transform;
                    bone.SetParent(parent, false);
                    bone.localPosition = new Vector3(x, y, 0);
                    bones.Add(name);
                    parent = bone;
                }
                return parent;
            }
            var hips = Chain(prime.transform, ("Hips", 0, 1));
            var chest = Chain(hips, ("Spine", 0, 0.1f), ("Chest", 0, 0.15f));
            Chain(chest, ("Neck", 0, 0.25f), ("Head", 0, 0.1f));
            foreach (var (side, s) in new[] { ("Left", 1f), ("Right", -1f) })
            {
                Chain(hips, (side + "UpperLeg", 0.1f * s, -0.05f), (side + "LowerLeg", 0, -0.45f), (side + "Foot", 0, -0.45f), (side + "Toes", 0, -0.05f));
                Chain(chest, (side + "Shoulder", 0.05f * s, 0.2f), (side + "UpperArm", 0.1f * s, 0), (side + "LowerArm", 0.3f * s, 0), (side + "Hand", 0.25f * s, 0));
            }
            var animator = prime.AddComponent<Animator>();
            animator.avatar = AvatarBuilder.BuildHumanAvatar(prime, new HumanDescription { human = bones.Select(b => new HumanBone { boneName = b, humanName = b }).ToArray() });
            return prime;
        }

        static GameObject Blank(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}

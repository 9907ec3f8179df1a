// Stand-in for the Unity player: runs the program's start hooks, builds each scene's root objects from the program's own classes, and runs frames until Application.Quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Program
    {
        /// <summary>The scene the player loads first unless this environment setting names another ("Main").</summary>
        public const string FirstSceneVariable = "BRILEMEX_FIRST_SCENE";

        static volatile bool s_InputClosed;
        static readonly System.Collections.Concurrent.ConcurrentQueue<string> s_Lines = new System.Collections.Concurrent.ConcurrentQueue<string>();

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
                var line = s_Lines.TryDequeue(out var l) ? l : null;
                shown = ShowMessages(shown, line, s_InputClosed && s_Lines.IsEmpty);
                // A line acts between frames, as the user sees the frame before; its keys are held for the next one.
                Console2.Frame(line);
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
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Worker", "python"), python, true);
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

        // The console is the player's screen for the program's message panel and dialogs: their texts are printed; a line
        // "ok" (or an empty line, or the end of input for the message panel) presses OK or the dialog's yes, "no" its no.
        // Each panel's title, text, yes and no by their objects' names.
        static readonly (string panel, string title, string text, string yes, string no)[] Prompts = {
            ("ErrorPanel", "titleText", "messageText", "okButton", null), ("DialogPanel", "Title", "Question", "Yes", "No"),
            ("ConfirmVideoConversionPanel", null, "Text", "Yes", "No"), ("DisappearingTextPopUpPanel", null, "Text", "DoneButton", null) };

        static Component ShowMessages(Component shown, string line, bool inputEnded)
        {
            var (panel, prompt) = Prompts.Select(p => (Scenes.Find(p.panel) is Type t ? (Component)Object.FindAnyObjectByType(t) : null, p)).FirstOrDefault(p => p.Item1 != null);
            if (panel == null) return null;
            var texts = panel.GetComponentsInChildren<TMP_Text>(true);
            var no = prompt.no != null && Button(panel, prompt.no) != null;
            // A notification shown while the last is still up is printed too.
            var message = (prompt.title != null ? $"[{Text(texts, prompt.title)}] " : "") + Text(texts, prompt.text) + (no ? $" ({Text(texts, prompt.yes + "Text") ?? prompt.yes} / {Text(texts, prompt.no + "Text") ?? prompt.no})" : "");
            if (panel != shown || message != s_Printed) Console.WriteLine(s_Printed = message);
            var answer = line?.Trim() is "" or "ok" || inputEnded && prompt.no == null ? prompt.yes : line?.Trim() == "no" && no ? prompt.no : null;
            if (answer == null || Button(panel, answer) is not Button button) return panel;
            button.onClick.Invoke();
            return null;
        }

        static string s_Printed;

        static Button Button(Component panel, string name) => panel.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == name);

        static string Text(TMP_Text[] texts, string name) => texts.FirstOrDefault(t => t.name == name)?.text;

        static void ReadConsole()
        {
            try { for (string line; (line = Console.In.ReadLine()) != null;) s_Lines.Enqueue(line); }
            catch (Exception) { }
            s_InputClosed = true;
        }
    }

    /// <summary>The host's input from the console, one line a frame: keys, the mouse, and the UI by its path in the hierarchy.</summary>
    static class Console2
    {
        static readonly HashSet<KeyCode> s_Buttons = new HashSet<KeyCode>();
        static Vector3 s_Pointer;

        public static void Frame(string line)
        {
            var keys = new List<KeyCode>(s_Buttons);
            try
            {
                var words = line?.Trim().Split(' ', 2) ?? new[] { "" };
                var rest = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "key": keys.AddRange(rest.Split('+').Select(Key)); break;
                    case "mouse": Mouse(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); keys = new List<KeyCode>(s_Buttons); break;
                    case "click": Click(Object(rest)); break;
                    case "drag": var xy = rest.Split(' '); Drag(Object(string.Join(' ', xy[..^2])), xy[^2], xy[^1]); break;
                    case "set": var at = rest.IndexOf('='); Set(Object(rest.Substring(0, at).Trim()), rest.Substring(at + 1).Trim()); break;
                    case "close": Application.Quit(); break; // the window's close button: the program may keep it open (wantsToQuit)
                    case "tree": foreach (var go in rest == "" ? Roots() : new[] { Object(rest) }) Tree(go.transform, ""); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine($"[input] {line}: {e.Message}"); }
            Input.SetFrame(keys, s_Pointer);
        }

        static KeyCode Key(string name) => name.Trim().ToLowerInvariant() switch
        {
            "ctrl" => KeyCode.LeftControl, "shift" => KeyCode.LeftShift, "alt" => KeyCode.LeftAlt, "cmd" => KeyCode.LeftCommand,
            "0" or "1" or "2" or "3" or "4" or "5" or "6" or "7" or "8" or "9" => KeyCode.Alpha0 + (name.Trim()[0] - '0'),
            var n => Enum.TryParse<KeyCode>(n, true, out var k) ? k : throw new ArgumentException($"no key '{name}'")
        };

        // mouse X Y [down|held|up] [button]: the pointer at X, Y (pixels from the bottom left); the button (0 left, 1 right,
        // 2 middle) goes down, stays held or goes up.
        static void Mouse(string[] a)
        {
            s_Pointer = new Vector3(float.Parse(a[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture), 0);
            var button = KeyCode.Mouse0 + (a.Length > 3 ? int.Parse(a[3]) : 0);
            if (a.Length > 2 && a[2] == "up") s_Buttons.Remove(button);
            else if (a.Length > 2) s_Buttons.Add(button);
        }

        static GameObject[] Roots() => UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsSortMode.None)
            .Where(t => t.parent == null).Select(t => t.gameObject).ToArray();

        /// <summary>The active object at this path of names from a root object ('/' between them).</summary>
        static GameObject Object(string path)
        {
            foreach (var root in Roots())
                if (Find(root.transform, path) is Transform t) return t.gameObject;
            throw new ArgumentException("no active object at this path");
        }

        // The active object at the path from t; a name may hold '/' itself ("Forward/Back row").
        static Transform Find(Transform t, string path) => !t.gameObject.activeSelf ? null : path == t.name ? t
            : path.StartsWith(t.name + "/") ? t.Cast<Transform>().Select(c => Find(c, path.Substring(t.name.Length + 1))).FirstOrDefault(c => c != null) : null;

        static PointerEventData Pointer() => new PointerEventData(EventSystem.current) { position = s_Pointer, button = PointerEventData.InputButton.Left, clickCount = 1 };

        // A click goes to the object's handlers, else to the nearest parent that has one, as a click on its graphic does.
        static void Click(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (ExecuteEvents.Execute(t.gameObject, Pointer(), ExecuteEvents.pointerClickHandler)) return;
            throw new ArgumentException("nothing there takes a click");
        }

        // drag PATH X Y: the left button drags the object (or its nearest parent that takes drags) from the pointer to X, Y.
        static void Drag(GameObject go, string x, string y)
        {
            var t = go.transform;
            while (t != null && t.GetComponent<IBeginDragHandler>() == null) t = t.parent;
            if (t == null) throw new ArgumentException("nothing there takes a drag");
            var e = Pointer();
            e.pressPosition = e.position;
            e.pointerDrag = t.gameObject;
            e.dragging = true;
            foreach (var h in t.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
            Mouse(new[] { x, y });
            e.delta = (Vector2)s_Pointer - e.position;
            e.position = s_Pointer;
            foreach (var h in t.GetComponents<IDragHandler>()) h.OnDrag(e);
            foreach (var h in t.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
        }

        // A slider or number gets the value, a toggle on/off, a dropdown the option (its text or index), a text field the
        // text as typed: selected, changed and left.
        static void Set(GameObject go, string value)
        {
            var number = System.Globalization.CultureInfo.InvariantCulture;
            if (go.GetComponentInChildren<Slider>() is Slider slider) slider.value = float.Parse(value, number);
            else if (go.GetComponentInChildren<Toggle>() is Toggle toggle) toggle.isOn = value is "on" or "true" or "1";
            else if (go.GetComponentInChildren<TMP_Dropdown>() is TMP_Dropdown dropdown)
                dropdown.value = dropdown.options.FindIndex(o => o.text == value) is var i && i >= 0 ? i : int.Parse(value);
            else if (go.GetComponentInChildren<TMP_InputField>() is TMP_InputField field)
            {
                EventSystem.current.SetSelectedGameObject(field.gameObject);
                field.text = value;
                EventSystem.current.SetSelectedGameObject(null);
            }
            else throw new ArgumentException("no slider, toggle, dropdown or text field there");
        }

        /// <summary>Where on the screen a shown camera image shows the point: within the image's rect, as the camera sees it.</summary>
        static Vector2? Seen(Vector3 point)
        {
            var corners = new Vector3[4];
            foreach (var image in UnityEngine.Object.FindObjectsByType<RawImage>(FindObjectsSortMode.None))
                foreach (var camera in UnityEngine.Object.FindObjectsByType<Camera>(FindObjectsSortMode.None))
                    if (image.texture != null && image.texture == camera.targetTexture && camera.WorldToViewportPoint(point) is var v
                        && v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f)
                    {
                        image.rectTransform.GetWorldCorners(corners);
                        return new Vector2(Mathf.Lerp(corners[0].x, corners[2].x, v.x), Mathf.Lerp(corners[0].y, corners[2].y, v.y));
                    }
            return null;
        }

        /// <summary>Prints the active hierarchy: each object's name, its controls with their values, and its visible text.</summary>
        static void Tree(Transform t, string indent)
        {
            var parts = new List<string>();
            foreach (var c in t.GetComponents<Component>())
                switch (c)
                {
                    case Button: parts.Add("[button]"); break;
                    case Toggle toggle: parts.Add($"[toggle {(toggle.isOn ? "on" : "off")}]"); break;
                    case Slider slider: parts.Add($"[slider {slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture)}]"); break;
                    case TMP_Dropdown dropdown: parts.Add($"[dropdown {string.Join("|", dropdown.options.Select(o => o.text))}: {dropdown.value}]"); break;
                    case TMP_InputField field: parts.Add($"[text field \"{field.text}\"]"); break;
                    case TMP_Text text when !string.IsNullOrEmpty(text.text): parts.Add($"\"{text.text.Replace("\n", " ")}\""); break;
                    case Light light: parts.Add($"[light {light.transform.eulerAngles}]"); break;
                    case Camera camera: parts.Add($"[camera {camera.transform.position} {camera.transform.eulerAngles}]"); break;
                    case Collider collider when Seen(collider.transform.position) is Vector2 at: parts.Add(FormattableString.Invariant($"[seen at {at.x:0.0} {at.y:0.0}]")); break;
                    case MonoBehaviour mb when mb.GetType().Assembly == Scenes.Program: parts.Add(mb.GetType().Name); break;
                }
            Console.WriteLine($"{indent}{t.name} {string.Join(" ", parts)}".TrimEnd());
            foreach (Transform child in t)
                if (child.gameObject.activeSelf) Tree(child, indent + "  ");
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
            // The menu's File tab holds the project's buttons, the imports and the export; the skybox and image imports, which
            // no code wires to a button, are called by their buttons' click listeners, as a scene's are.
            foreach (Component files in Object.FindObjectsByType(Class("FileTab"), FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                foreach (var tab in new[] { "TabProject", "TabImportOwnAssets", "TabExport" }) Child(files.gameObject, tab);
                foreach (var import in new[] { "ImportSkyboxTexture", "ImportSkyboxWithDepth", "ImportProcessedSkyboxWithDepth" })
                {
                    var method = project.GetType().GetMethod(import);
                    Blank(files.transform, import).AddComponent<Button>().onClick.AddListener(() => method.Invoke(project, null));
                }
            }
            // The Environment tab's light sliders run over the ranges DirectionalLightController maps: elevation 0-180, azimuth
            // 0-360.
            foreach (Component environment in Object.FindObjectsByType(Class("EnvironmentTab"), FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                ((Slider)Field(environment, "lightElevationSlider")).maxValue = 180;
                ((Slider)Field(environment, "lightAzimuthSlider")).maxValue = 360;
            }
            // The Options tab holds the setting controls: a toggle for each setting PersistentSettingsToggle maps (named after
            // its key), finger and wrist tracking, VTuber mode, the camera's field of view (a camera's range, 1-179) and the
            // pipeline.
            foreach (Component options in Object.FindObjectsByType(Class("SettingsTab"), FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                var entry = Class("PersistentSettingsToggle").GetField("Entry", BindingFlags.Instance | BindingFlags.NonPublic);
                var setting = entry.DeclaringType.GetProperty("PersistentSettingsEntry", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (var option in Enum.GetValues(entry.FieldType))
                {
                    var toggle = Child(options.gameObject, "PersistentSettingsToggle");
                    entry.SetValue(toggle, option);
                    try { toggle.name = (string)setting.PropertyType.GetProperty("Key3").GetValue(setting.GetValue(toggle)); }
                    catch (TargetInvocationException) { Object.DestroyImmediate(toggle.gameObject); } // an option the switch doesn't map
                }
                foreach (var control in new[] { "FingerTrackingToggle", "WristTrackingToggle", "VTuberModeToggle", "PersistentSettingsPipeline" }) Child(options.gameObject, control);
                var fov = (Slider)Field(Child(options.gameObject, "CameraFOV"), "FOVSlider");
                (fov.minValue, fov.maxValue) = (1, 179);
            }
            // The context panel finds its panels among its children: the clip's, and the rig's with its settings on its first tab.
            var context = Field(ui, "contextPanel");
            Field(ui, "clipContextView").transform.SetParent(context.transform, false);
            var rig = Child(context.gameObject, "RigContextPanel");
            Child(Field(rig, "Tab1").gameObject, "TabRigSettings");
            BoneButtons(Field(rig, "Mappings"));
            // FlatUI shows one of them for each mode (RefreshViewportDisplayState): its display objects are the clip's, the
            // rig's and the take's view.
            foreach (var (display, view) in new[] { ("clipContextPanelBackdrop", Field(ui, "clipContextView")), ("placeholderDisplay", rig), ("imageDisplay", Field(context, "TakePreview")) })
            {
                var field = ui.GetType().GetField(display, BindingFlags.Instance | BindingFlags.NonPublic);
                Object.DestroyImmediate((GameObject)field.GetValue(ui));
                field.SetValue(ui, view.gameObject);
            }
            // The left column's tabs: the rigs on the first, the takes on the second (FlatUI keeps the selected track or take
            // only while its tab is shown).
            var left = Field(Field(ui, "leftPanel"), "cts");
            Child(Field(left, "m_HomeTab").gameObject, "RigsPanel");
            Child(Field(left, "m_DownloadsTab").gameObject, "TakesPanel");
            // The prompts the program finds in the scene, hidden until shown; the pop-ups wake under their holder.
            foreach (var prompt in new[] { "AddAnnotationPanel", "EditAnnotationPanel", "ConfirmVideoConversionPanel" }) Child(flatUi, prompt, false);
            var popUps = Blank(flatUi.transform, "PopUps");
            popUps.AddComponent(Class("AwakeAndDisableAllChildren"));
            Child(popUps, "RenameTakePopUpPanel", false);
            Child(popUps, "DisappearingTextPopUpPanel", false);
            // The quit prompt for unsaved changes: its buttons in its window, which starts hidden.
            var askToSave = Child(flatUi, "AskToSaveOnQuit");
            var exitGo = askToSave.transform.Find("exitGO");
            foreach (var button in new[] { "exitWithoutSavingButton", "saveAndQuitButton", "saveAsAndQuitButton" }) Field(askToSave, button).transform.SetParent(exitGo, false);
            exitGo.gameObject.SetActive(false);
            // Each viewport camera renders through the Camera on its gizmo transform (UnityLikeCamera.MainCamera), which sits
            // under the pivot it orbits (UnityLikeCamera.ResetCameraFollowRoot).
            var cameraType = Class("UnityLikeCamera");
            var gizmo = cameraType.GetField("_gizmoTransformToRotate", BindingFlags.Instance | BindingFlags.NonPublic);
            var pivot = cameraType.GetField("_mainTransformToRotate", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var camera in Object.FindObjectsByType(cameraType, FindObjectsInactive.Include, FindObjectsSortMode.None))
                if (gizmo?.GetValue(camera) is Transform t && t.GetComponent<Camera>() == null)
                {
                    t.gameObject.AddComponent<Camera>();
                    t.SetParent((Transform)pivot.GetValue(camera), false);
                }
            // The terms' title, and their text in the content of a vertical scroller; LegalOverlayPanel.OnEnable fills them.
            foreach (Component legal in Object.FindObjectsByType(Class("LegalOverlayPanel"), FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                Blank(legal.transform, "Title").AddComponent<TextMeshProUGUI>();
                Blank(((ScrollRect)Make(Blank(legal.transform, "Scroll View"), typeof(ScrollRect))).content, "Text").AddComponent<TextMeshProUGUI>();
            }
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
            return Make(go, Class(className));
        }

        static Component Field(Component c, string name) => (Component)c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(c);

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
        static readonly Dictionary<string, Type[]> Parts = new Dictionary<string, Type[]> {
            ["SalientTrackPanel"] = new[] { typeof(Image) }, ["TimelineInOutMarkersPanel.inPrefab"] = new[] { Class("OnHoverPrefabTooltip") },
            ["BoneMappingOnDrop"] = new[] { typeof(Toggle), Class("OnHoverPrefabTooltip"), Class("BoneSelection") },
            ["TabPoseExtraction.DccIntegrationLabel"] = new[] { typeof(TextMeshProUGUI) } };

        // The scene's objects in the 3D world, each its own active root object, awake before the panels that reference them:
        // the light, and CurrentProject's importers of the skybox and the 2D image, which the Environment tab adjusts.
        static readonly HashSet<string> RootObjects = new HashSet<string> { "DirectionalLightController", "SkyboxImporter", "TwoDimensionalImporter" };

        static int s_InPrefab;

        static string FieldName(FieldInfo f) => f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;

        static bool IsPrefab(FieldInfo f) => f.Name.Contains("prefab", StringComparison.OrdinalIgnoreCase) || PrefabFields.Contains(f.DeclaringType.Name + "." + f.Name)
            || f.GetCustomAttributes<UnityEngine.Serialization.FormerlySerializedAsAttribute>().Any(a => a.oldName.Contains("Prefab"));

        /// <summary>Sets each unset serialized object reference of the component (public or [SerializeField] fields): a prefab
        /// gets an object outside the scene, the scene's one instance of a class is shared, a reference to a class that holds
        /// the component is that holder, one the code marks [CanBeNull] stays empty, and any other gets a new child object named
        /// after the field. A component of the
        /// program's own made so gets its references too. A navigator holds the tabs its owner references.</summary>
        static void Wire(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (f.GetValue(c) is Object o && o != null || f.IsDefined(typeof(JetBrains.Annotations.CanBeNullAttribute))) continue;
                    if (f.FieldType.IsArray && f.GetValue(c) == null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var type = FieldClasses.TryGetValue(t.Name + "." + f.Name, out var named) ? Class(named) : Concrete.TryGetValue(f.FieldType, out var k) ? k : f.FieldType;
                    var key = t.Name + "." + FieldName(f);
                    if (IsPrefab(f)) { f.SetValue(c, Prefab(key, FieldName(f), type)); continue; }
                    if (s_Shared.TryGetValue(type, out var shared)) { f.SetValue(c, shared); continue; }
                    if (type.Assembly == Program && Holder(c.transform.parent, type) is Component holder) { f.SetValue(c, holder); continue; }
                    if (type == typeof(GameObject))
                        f.SetValue(c, Make(Blank(c.transform, FieldName(f)), typeof(GameObject), key).gameObject);
                    else if (type == typeof(Material)) // missing art: a blank material
                        f.SetValue(c, new Material(Shader.Find("Standard")));
                    else if (type == typeof(Transform))
                        f.SetValue(c, Blank(c.transform, FieldName(f)).transform);
                    else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        var go = RootObjects.Contains(type.Name) ? Root(type.Name) : Blank(c.transform, FieldName(f));
                        f.SetValue(c, Make(go, type, key));
                        go.SetActive(true);
                    }
                }
            // The navigator's tabs are scene data: those its owner references, hidden until the navigator shows one.
            var navigator = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(f => f.GetValue(c)).FirstOrDefault(v => v?.GetType().Name == "MenuNavigator");
            var tabs = Fields(c).Select(f => f.GetValue(c)).Where(v => Class("Tab").IsInstanceOfType(v) && v != c).Cast<Component>().Distinct().ToArray();
            if (navigator == null || tabs.Length == 0) return;
            var array = Array.CreateInstance(Class("Tab"), tabs.Length);
            var label = Class("Tab").GetField("text", BindingFlags.Instance | BindingFlags.NonPublic);
            for (var i = 0; i < tabs.Length; i++)
            {
                array.SetValue(tabs[i], i);
                tabs[i].gameObject.SetActive(false);
                if ((string)label.GetValue(tabs[i]) == "") label.SetValue(tabs[i], tabs[i].name); // the tab's button is named after it
            }
            navigator.GetType().GetField("tabs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(navigator, array);
        }

        // The avatar mapping tab's bone buttons: one for each bone it maps, a side's bone with its mirror's as counterpart.
        static void BoneButtons(Component mappings)
        {
            var buttons = (System.Collections.IList)mappings.GetType().GetField("m_BoneMappingButtons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mappings);
            Component Button(HumanBodyBones bone)
            {
                var button = Blank(mappings.transform, bone.ToString()).AddComponent(Class("BoneMappingButton"));
                button.GetType().GetField("boneType").SetValue(button, bone);
                buttons.Add(button);
                return button;
            }
            foreach (var (bone, mirror) in (List<(HumanBodyBones, HumanBodyBones?)>)mappings.GetType().GetField("BoneChildPairs").GetValue(null))
            {
                var button = Button(bone);
                if (mirror is HumanBodyBones other && Button(other) is var counterpart)
                {
                    button.GetType().GetField("counterpart").SetValue(button, counterpart);
                    button.GetType().GetField("counterpart").SetValue(counterpart, button);
                }
            }
            foreach (Component button in buttons)
            {
                Wire(button);
                var selection = Field(button, "dropHandler").GetComponent(Class("BoneSelection"));
                selection.GetType().GetProperty("Bone").SetValue(selection, button.GetType().GetField("boneType").GetValue(button));
            }
        }

        static Component Holder(Transform t, Type type) => t == null ? null : t.GetComponent(type) ?? Holder(t.parent, type);

        static IEnumerable<FieldInfo> Fields(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }

        static Component Make(GameObject go, Type type, string field = null)
        {
            foreach (var part in Parts.TryGetValue(field ?? "", out var parts) || Parts.TryGetValue(type.Name, out parts) ? parts : Type.EmptyTypes)
                if (go.GetComponent(part) == null && go.AddComponent(part) is var p && part.Assembly == Program) Wire(p);
            if (type == typeof(GameObject)) return go.transform;
            var made = type == typeof(RectTransform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
            if (made is ScrollRect scroll) scroll.content = Blank(go.transform, "Content").transform as RectTransform;
            if (type.Assembly != Program) return made;
            if ((SceneInstances.Contains(type.Name) || RootObjects.Contains(type.Name)) && s_InPrefab == 0) s_Shared[type] = made;
            Wire(made);
            return made;
        }

        /// <summary>A prefab: an object outside the scene holding the referenced component and those its users read.</summary>
        static Object Prefab(string field, string name, Type type)
        {
            if (field == "CurrentProject.PrimePrefab") return Prime();
            var go = PlayerLoop.CreatePrefab(name);
            go.AddComponent<RectTransform>();
            s_InPrefab++;
            try { return type == typeof(GameObject) ? Make(go, type, field).gameObject : Make(go, type, field); }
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

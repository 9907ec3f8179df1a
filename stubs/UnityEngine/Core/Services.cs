// Stand-in for the Unity engine: PlayerPrefs (a file under persistentDataPath), Resources (blank placeholders for missing art),
// SystemInfo (this machine, no GPU), settings, Random, layers, Physics (rays hit sphere, capsule and box colliders), RectTransformUtility and small helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                try { s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
                catch (Exception e) when (e is IOException || e is JsonException) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                return s_Store ??= new Store();
            }
        }

        /// <summary>
        /// Each set writes the whole file at once; Unity keeps changes in memory until Save or
        /// quit, and it stores them in a per-platform store rather than in this JSON file.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { s_Store = new Store(); Save(); }
        static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }

        public static void Save()
        {
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
            catch (IOException e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
        }
    }

    /// <summary>The program's Resources folder isn't here: each asset asked for is a blank placeholder of the asked type.</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(GameObject));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Loaded.TryGetValue((path, systemTypeInstance), out var found) && found) return found;
            var name = Path.GetFileName(path);
            Object asset;
            var t = systemTypeInstance;
            if (t == typeof(GameObject) || t == typeof(Object)) asset = GameObject.CreateAsset(name);
            else if (typeof(Component).IsAssignableFrom(t)) asset = GameObject.CreateAsset(name).AddComponent(t);
            else if (t == typeof(Sprite)) asset = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            else if (t == typeof(Texture2D) || t == typeof(Texture)) asset = new Texture2D(1, 1);
            else if (t == typeof(Material)) asset = new Material(Shader.Find("Standard"));
            else if (t == typeof(AudioClip)) asset = AudioClip.Create(name, 1, 1, 44100, false);
            else if (typeof(ScriptableObject).IsAssignableFrom(t)) asset = ScriptableObject.CreateInstance(t);
            else asset = t.GetConstructor(Type.EmptyTypes) != null ? (Object)Activator.CreateInstance(t) : null;
            if (asset is null) return null;
            asset.name = name;
            s_Loaded[(path, systemTypeInstance)] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The request is already done when it is returned and holds the placeholder; in Unity,
            // loading finishes in a later frame.
            var r = new ResourceRequest { asset = Load<T>(path) };
            r.MarkDone();
            return r;
        }

        /// <summary>
        /// Always empty here, while Unity returns every asset of type T under that folder; Load, by
        /// contrast, gives a placeholder for any path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        /// <summary>
        /// Does nothing; Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.MarkDone(); return op; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    /// <summary>This machine's values; there is no graphics card, so the graphics device is Unity's null device.</summary>
    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => RuntimeInformation.OSArchitecture + " " + (OperatingSystem.IsWindows() ? "PC" : RuntimeInformation.OSDescription.Split(' ')[0]);
        public static DeviceType deviceType => DeviceType.Desktop;
        /// <summary>
        /// The machine name, not a hashed device id as in Unity, so two machines with the same name
        /// get the same identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int processorCount => Environment.ProcessorCount;
        /// <summary>
        /// Always 0; Unity reports the processor's speed in MHz.
        /// </summary>
        public static int processorFrequency => 0;
        public static string processorType
        {
            get
            {
                try
                {
                    if (File.Exists("/proc/cpuinfo"))
                        foreach (var line in File.ReadLines("/proc/cpuinfo"))
                            if (line.StartsWith("model name")) return line.Substring(line.IndexOf(':') + 1).Trim();
                }
                catch (IOException) { }
                return RuntimeInformation.ProcessArchitecture.ToString();
            }
        }
        /// <summary>
        /// The memory the .NET garbage collector may use, in MB, which can be a process or
        /// container limit rather than the physical RAM that Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVendor => "Unknown";
        public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
        public static int graphicsDeviceID => 0;
        public static int graphicsDeviceVendorID => 0;
        public static int graphicsMemorySize => 0;
        public static UnityEngine.Rendering.GraphicsDeviceType graphicsDeviceType => UnityEngine.Rendering.GraphicsDeviceType.Null;
        public static int maxTextureSize => 16384;
        public static bool supportsComputeShaders => false;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        /// <summary>
        /// The level is always 0 and SetQualityLevel ignores its arguments; Unity switches between
        /// the project's quality levels.
        /// </summary>
        public static int GetQualityLevel() => 0;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { }
    }

    public static class RenderSettings
    {
        public static float ambientIntensity { get; set; } = 1f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientSkyColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientEquatorColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientGroundColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static UnityEngine.Rendering.AmbientMode ambientMode { get; set; }
        public static bool fog { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static Color fogColor { get; set; } = Color.gray;
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
    }

    public static class DynamicGI
    {
        /// <summary>
        /// Does nothing; Unity updates the environment lighting here.
        /// </summary>
        public static void UpdateEnvironment() { }
    }

    public static class GUIUtility
    {
        /// <summary>There is no system clipboard here: the text is kept in this process.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();
        /// <summary>
        /// The sequence for a given seed comes from System.Random, so it does not match Unity's
        /// generator for the same seed.
        /// </summary>
        public static void InitState(int seed) => s_Random = new System.Random(seed);
        public static float value => (float)s_Random.NextDouble();
        /// <summary>
        /// NextDouble stays below 1, so maxInclusive itself is never returned, unlike Unity, where
        /// it can be.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
        public static Vector2 insideUnitCircle { get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a)); } }
        public static Quaternion rotation
        {
            get
            {
                float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
        /// <summary>
        /// Three independent channels in [0, 1) with alpha 1, rather than a conversion from a
        /// random hue, saturation and value as in Unity, so the spread of colours differs.
        /// </summary>
        public static Color ColorHSV() => new Color(value, value, value, 1f);
    }

    public struct LayerMask
    {
        // Unity's built-in layers; other names get the free user layers (8..31) in the order they are first asked for,
        // standing in for the project's layer settings.
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_Names.IndexOf(layerName);
            if (i >= 0) return i;
            if (s_Names.Count >= 32) return -1;
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < s_Names.Count ? s_Names[layer] : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        /// <summary>
        /// Always null here; Unity gives the rigidbody attached to the hit collider.
        /// </summary>
        public Rigidbody rigidbody => null;
    }

    /// <summary>No physics scene is simulated: rays hit the active, enabled sphere, capsule and box colliders on the masked
    /// layers (a mesh collider as its mesh's bounds box); overlaps find none.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -5) => Raycast(ray, out _, maxDistance, layerMask);

        /// <summary>Every hit along the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsByType<Collider>(FindObjectsSortMode.None))
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Hit(c, ray, out var t, out var n) && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(t), normal = n, distance = t });
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Hit(Collider c, Ray ray, out float t, out Vector3 normal)
        {
            var tr = c.transform;
            var scale = tr.lossyScale;
            scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
            switch (c)
            {
                case SphereCollider s:
                    var centre = tr.TransformPoint(s.center);
                    return Sphere(ray, centre, s.radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z)), out t, out normal);
                case CapsuleCollider k:
                {
                    // The axis is the local X, Y or Z; the radius scales with the larger of the two other axes.
                    var axis = k.direction == 0 ? tr.right : k.direction == 2 ? tr.forward : tr.up;
                    float along = scale[k.direction], across = Mathf.Max(scale[(k.direction + 1) % 3], scale[(k.direction + 2) % 3]);
                    float r = k.radius * across, half = Mathf.Max(0f, k.height * along / 2f - r);
                    var o = tr.TransformPoint(k.center);
                    return Capsule(ray, o - axis * half, o + axis * half, r, out t, out normal);
                }
                case BoxCollider b: return Box(ray, tr, new Bounds(b.center, b.size), out t, out normal);
                case MeshCollider m when (m.sharedMesh ?? m.GetComponent<MeshFilter>()?.sharedMesh) is Mesh mesh:
                    return Box(ray, tr, mesh.bounds, out t, out normal);
            }
            t = 0f; normal = Vector3.zero;
            return false;
        }

        // The near root of |o + t d - c| = r; a ray from inside hits nothing, as in Unity.
        static bool Sphere(Ray ray, Vector3 c, float r, out float t, out Vector3 normal)
        {
            var oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), h = b * b - (oc.sqrMagnitude - r * r);
            t = h >= 0f ? -b - Mathf.Sqrt(h) : -1f;
            normal = ((ray.origin + ray.direction * t) - c).normalized;
            return t >= 0f;
        }

        // The nearest of the side (a cylinder between the ends) and the two end spheres.
        static bool Capsule(Ray ray, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal)
        {
            t = float.PositiveInfinity; normal = Vector3.zero;
            var ba = b - a; var oa = ray.origin - a;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, ray.direction), baoa = Vector3.Dot(ba, oa);
            float qa = baba - bard * bard, qb = baba * Vector3.Dot(ray.direction, oa) - baoa * bard, qc = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba;
            if (qa > 1e-12f && qb * qb - qa * qc >= 0f)
            {
                var side = (-qb - Mathf.Sqrt(qb * qb - qa * qc)) / qa;
                var y = baoa + side * bard;
                if (side >= 0f && y >= 0f && y <= baba) { t = side; normal = (ray.GetPoint(side) - (a + ba * (y / baba))).normalized; }
            }
            foreach (var end in new[] { a, b })
                if (Sphere(ray, end, r, out var te, out var ne) && te < t) { t = te; normal = ne; }
            return !float.IsPositiveInfinity(t);
        }

        // The slabs of the box in its own space; the affine map keeps the ray's parameter, so t is the world distance.
        static bool Box(Ray ray, Transform tr, Bounds box, out float t, out Vector3 normal)
        {
            var m = tr.worldToLocalMatrix;
            Vector3 o = m.MultiplyPoint3x4(ray.origin), d = m.MultiplyVector(ray.direction), n = Vector3.zero;
            float near = 0f, far = float.PositiveInfinity;
            t = 0f; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-12f) { if (o[i] < box.min[i] || o[i] > box.max[i]) return false; continue; }
                float t0 = (box.min[i] - o[i]) / d[i], t1 = (box.max[i] - o[i]) / d[i];
                var face = Vector3.zero; face[i] = d[i] > 0f ? -1f : 1f;
                if (t0 > t1) (t0, t1) = (t1, t0);
                if (t0 > near) { near = t0; n = face; }
                far = Mathf.Min(far, t1);
                if (near > far) return false;
            }
            if (n == Vector3.zero) return false; // from inside
            t = near;
            normal = tr.TransformDirection(n);
            return true;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = -1) => new Collider[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) => new Collider[0];
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            var ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out float d)) return false;
            worldPoint = ray.GetPoint(d);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var p) && rect.rect.Contains(p);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y);
    }

    public static class LineUtility
    {
        /// <summary>Ramer-Douglas-Peucker: keeps the points that stand further than tolerance from the simplified line.</summary>
        public static void Simplify(List<Vector3> points, float tolerance, List<Vector3> simplifiedPoints)
        {
            simplifiedPoints.Clear();
            var keep = new List<int>();
            Simplify(points, tolerance, keep);
            foreach (var i in keep) simplifiedPoints.Add(points[i]);
        }

        public static void Simplify(List<Vector3> points, float tolerance, List<int> pointsToKeep)
        {
            pointsToKeep.Clear();
            if (points.Count == 0) return;
            var keep = new bool[points.Count];
            keep[0] = keep[points.Count - 1] = true;
            var stack = new Stack<(int, int)>();
            stack.Push((0, points.Count - 1));
            while (stack.Count > 0)
            {
                var (a, b) = stack.Pop();
                float max = 0f; int index = -1;
                for (int i = a + 1; i < b; i++)
                {
                    float d = DistanceToSegment(points[i], points[a], points[b]);
                    if (d > max) { max = d; index = i; }
                }
                if (index >= 0 && max > tolerance) { keep[index] = true; stack.Push((a, index)); stack.Push((index, b)); }
            }
            for (int i = 0; i < keep.Length; i++) if (keep[i]) pointsToKeep.Add(i);
        }

        static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            var ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / len) : 0f;
            return Vector3.Distance(p, a + ab * t);
        }
    }

    public enum Space { World = 0, Self = 1 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left, m_Right, m_Top, m_Bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { m_Left = left; m_Right = right; m_Top = top; m_Bottom = bottom; }
        public int left { get => m_Left; set => m_Left = value; }
        public int right { get => m_Right; set => m_Right = value; }
        public int top { get => m_Top; set => m_Top = value; }
        public int bottom { get => m_Bottom; set => m_Bottom = value; }
        public int horizontal => m_Left + m_Right;
        public int vertical => m_Top + m_Bottom;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            var awake = PlayerLoop.FindMethod(type, "Awake", 0, typeof(ScriptableObject));
            if (awake != null) awake.Invoke(so, null);
            var enable = PlayerLoop.FindMethod(type, "OnEnable", 0, typeof(ScriptableObject));
            if (enable != null) enable.Invoke(so, null);
            return so;
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Direct3D11 = 2, Null = 4, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Direct3D12 = 18, Vulkan = 21 }
}

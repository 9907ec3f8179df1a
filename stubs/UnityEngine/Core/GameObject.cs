// Stand-in for the Unity engine: GameObject, a named node holding a Transform and components, with its active state.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components) : this(name, true, components) { }

        internal GameObject(string name, bool addTransform, Type[] components)
        {
            this.name = name;
            if (addTransform)
            {
                bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
                m_Transform = rect ? new RectTransform() : new Transform();
                m_Transform.m_GameObject = this;
                m_Components.Add(m_Transform);
            }
            s_All.Add(this);
            if (components != null)
                foreach (var t in components)
                    if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        // A prefab-like asset (from Resources): not in the scene, never active, only copied by Instantiate.
        internal bool m_IsAsset;

        internal static GameObject CreateAsset(string name)
        {
            var go = new GameObject(name) { m_IsAsset = true };
            s_All.Remove(go);
            return go;
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && !m_IsAsset && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws for a tag that is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        /// <summary>
        /// Every object not marked DontDestroyOnLoad reports the active scene here, whereas Unity
        /// gives the scene the object actually belongs to.
        /// </summary>
        public Scene scene => m_DontDestroy ? new Scene("DontDestroyOnLoad") : SceneManager.GetActiveScene();
        /// <summary>
        /// A plain string comparison in this stub: an undefined tag just gives false, while Unity
        /// also logs an error for it.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) PlayerLoop.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                var existing = GetComponent(componentType);
                if (existing != null) return existing;
            }
            var c = PlayerLoop.CreateComponent(componentType, this);
            m_Components.Add(c);
            if (activeInHierarchy) PlayerLoop.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if (c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in m_Components) if (c is T t) results.Add(t);
        }
        public Component[] GetComponents(Type type) => m_Components.FindAll(type.IsInstanceOfType).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            CollectInChildren(l, includeInactive, true);
            return l.Count > 0 ? l[0] : default;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            CollectInChildren(l, includeInactive, false);
            return l.Find(type.IsInstanceOfType);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            CollectInChildren(l, includeInactive, false);
            return l.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(results, includeInactive, false);
        }

        // The object's own components are searched even when it is inactive, as the program's markers rely on;
        // inactive children are skipped unless includeInactive.
        void CollectInChildren<T>(List<T> into, bool includeInactive, bool firstOnly, bool self = true)
        {
            if (!self && !includeInactive && !activeInHierarchy) return;
            foreach (var c in m_Components)
                if (c is T t) { into.Add(t); if (firstOnly) return; }
            foreach (var child in m_Transform.m_Children.ToArray())
            {
                child.m_GameObject.CollectInChildren(into, includeInactive, firstOnly, false);
                if (firstOnly && into.Count > 0) return;
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                    foreach (var c in t.m_GameObject.m_Components) if (c is T r) return r;
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                    foreach (var c in t.m_GameObject.m_Components) if (c is T r) l.Add(r);
            return l.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb) PlayerLoop.Send(mb, methodName, value);
        }
        public void BroadcastMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName);
            foreach (var child in m_Transform.m_Children.ToArray()) child.m_GameObject.BroadcastMessage(methodName);
        }

        /// <summary>The first active GameObject with this name; a name with '/' is a path of names.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in s_All.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0 && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => s_All.Find(g => !g.m_Destroyed && g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => s_All.FindAll(g => !g.m_Destroyed && g.activeInHierarchy && g.tag == tag).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = Mesh.Primitive(type);
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Plane:
                case PrimitiveType.Quad: go.AddComponent<MeshCollider>(); break;
                default: go.AddComponent<BoxCollider>(); break;
            }
            return go;
        }
    }
}

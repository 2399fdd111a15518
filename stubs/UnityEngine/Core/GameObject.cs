// Engine stand-in (not Unity): GameObject holding components, active state, tag/layer, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;        // loaded by Resources: outside the scene, no lifecycle
        internal bool m_dontDestroy;
        internal string m_tag = "Untagged";
        internal int m_layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, Host.s_buildingAsset > 0) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components != null) foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rect, bool asset)
        {
            m_name = name ?? "";
            m_isAsset = asset;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset) Host.s_objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                Transform p = m_transform.m_parent;
                return p == null || p.m_gameObject.activeInHierarchy;
            }
        }
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Host.SyncTree(this);
        }
        /// <summary>
        /// Any string is stored and null becomes "Untagged"; Unity throws for a tag that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_tag == tag; }
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get { return m_layer; } set { m_layer = value; } }
        public bool isStatic { get; set; }
        /// <summary>
        /// Every scene object reports the active scene here, so objects in other loaded scenes or
        /// kept across loads don't get their own scene as they do in Unity.
        /// </summary>
        public SceneManagement.Scene scene { get { return m_isAsset ? default(SceneManagement.Scene) : SceneManagement.SceneManager.GetActiveScene(); } }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add '" + type + "' to " + name);
                return null;
            }
            if (type == typeof(Transform)) return m_transform;
            if (type == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform)) ReplaceTransform();
                return m_transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            // No DisallowMultipleComponent check is made, so a second copy of such a type is added
            // here, where Unity refuses it.
            Component c = CreateComponent(type);
            if (c is MonoBehaviour) Host.SyncBehaviour((MonoBehaviour)c);
            return c;
        }

        // Creates and attaches a component without running its lifecycle.
        internal Component CreateComponent(Type type)
        {
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_gameObject = this;
            m_components.Add(c);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { if (ctor != null) ctor.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            if (c is MonoBehaviour && !m_isAsset) Host.AddBehaviour((MonoBehaviour)c);
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = m_transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localPosition = old.m_localPosition; rt.m_localRotation = old.m_localRotation; rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            foreach (Transform ch in old.m_children) { ch.m_parent = rt; rt.m_children.Add(ch); }
            old.m_children.Clear();
            m_components[m_components.IndexOf(old)] = rt;
            m_transform = rt;
            old.m_destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_components) if (c is T) results.Add((T)(object)c);
        }
        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (Component c in m_components) if (type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<object>(); Collect(m_transform, typeof(T), includeInactive, l, true);
            return l.Count > 0 ? (T)l[0] : default(T);
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<object>(); Collect(m_transform, type, includeInactive, l, true);
            return l.Count > 0 ? (Component)l[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<object>(); Collect(m_transform, typeof(T), includeInactive, l, false);
            T[] r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)l[i];
            return r;
        }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var l = new List<object>(); Collect(m_transform, type, includeInactive, l, false);
            return l.ConvertAll(o => (Component)o).ToArray();
        }
        static bool Collect(Transform t, Type type, bool includeInactive, List<object> into, bool first)
        {
            if (!includeInactive && !t.m_gameObject.activeInHierarchy) return false;
            foreach (Component c in t.m_gameObject.m_components)
                if (type.IsInstanceOfType(c)) { into.Add(c); if (first) return true; }
            foreach (Transform ch in t.m_children.ToArray())
                if (Collect(ch, type, includeInactive, into, first) && first) return true;
            return false;
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            T[] all = GetComponentsInParent<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy) continue;
                Component c = t.m_gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>();
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_gameObject.m_components) if (c is T) l.Add((T)(object)c);
            }
            return l.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = Host.Dispatch(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = Broadcast(m_transform, methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
        }
        static bool Broadcast(Transform t, string m, object p)
        {
            if (!t.m_gameObject.activeInHierarchy) return false;
            bool got = Host.Dispatch(t.m_gameObject, m, p);
            foreach (Transform ch in t.m_children.ToArray()) got |= Broadcast(ch, m, p);
            return got;
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            for (Transform t = m_transform; t != null; t = t.m_parent) got |= Host.Dispatch(t.m_gameObject, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver! (" + name + ")");
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string p = name.TrimStart('/');
                int i = p.IndexOf('/');
                string head = i < 0 ? p : p.Substring(0, i);
                foreach (GameObject go in Host.s_objects)
                {
                    if (go.m_destroyed || go.m_transform.m_parent != null || go.m_name != head || !go.activeInHierarchy) continue;
                    if (i < 0) return go;
                    Transform f = go.m_transform.Find(p.Substring(i + 1));
                    if (f != null && f.m_gameObject.activeInHierarchy) return f.m_gameObject;
                }
                return null;
            }
            foreach (GameObject go in Host.s_objects)
                if (!go.m_destroyed && go.m_name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries, defined or not, gives null here, while Unity throws
            // for a tag not defined in the project.
            foreach (GameObject go in Host.s_objects)
                if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// An undefined tag gives an empty array here instead of the exception Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject go in Host.s_objects)
                if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }
    }
}

// Engine stand-in (not Unity): Object base with Unity's null semantics, Instantiate (deep tree copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id = ++s_nextId;
        internal bool m_destroyed;
        internal string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public int GetInstanceID()
        {
            if (m_id == 0) m_id = ++s_nextId;
            return m_id;
        }

        internal static bool IsDead(Object o) { return (object)o == null || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsDead(x), yn = IsDead(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsDead(o); }

        public override bool Equals(object other)
        {
            if (other == null) return m_destroyed;
            Object o = other as Object;
            return (object)o != null && this == o;
        }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return m_destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object { return (T)DoInstantiate(original, null, false, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)DoInstantiate(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return (T)DoInstantiate(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)DoInstantiate(original, null, true, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)DoInstantiate(original, parent, true, true, position, rotation); }
        public static Object Instantiate(Object original) { return DoInstantiate(original, null, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent) { return DoInstantiate(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return DoInstantiate(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return DoInstantiate(original, null, true, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return DoInstantiate(original, parent, true, true, position, rotation); }

        static Object DoInstantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if ((object)srcGo == null) return Cloner.CloneObject(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Cloner.CloneTree(srcGo, false, map);
            copy.m_name = srcGo.m_name + "(Clone)";
            Transform t = copy.m_transform, st = srcGo.m_transform;
            if (IsDead(parent)) parent = null;
            if (hasPose)
            {
                t.SetParentRaw(parent);
                t.position = pos; t.rotation = rot; t.localScale = st.localScale;
            }
            else if (parent != null && !worldStays)
            {
                t.SetParentRaw(parent);
                t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            }
            else
            {
                Vector3 wp = st.position; Quaternion wr = st.rotation; Vector3 ws = st.lossyScale;
                t.SetParentRaw(parent);
                t.position = wp; t.rotation = wr;
                t.localScale = parent == null ? st.localScale : Transform.Div(ws, parent.lossyScale);
            }
            Host.SyncTree(copy);
            if (original is GameObject) return copy;
            object mapped;
            return map.TryGetValue(original, out mapped) ? (Object)mapped : null;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsDead(obj)) return;
            Host.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsDead(obj)) return;
            Host.DestroyNow(obj, allowDestroyingAssets);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            if (IsDead(go)) return;
            // Marks the root of the hierarchy even when called on a child object, unlike Unity,
            // which logs a warning and keeps only root objects across loads.
            go.m_transform.root.gameObject.m_dontDestroy = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in Host.s_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { list.Add(go); continue; }
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }

    /// <summary>Copies objects: GameObject trees with references inside the tree remapped to the copies.</summary>
    internal static class Cloner
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static GameObject CloneTree(GameObject src, bool asAsset, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Shell(src, null, asAsset, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            return root;
        }

        static GameObject Shell(GameObject s, Transform parent, bool asAsset, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(s.m_name, s.m_transform is RectTransform, asAsset);
            g.m_activeSelf = s.m_activeSelf; g.m_tag = s.m_tag; g.m_layer = s.m_layer;
            Transform t = g.m_transform, st = s.m_transform;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            if (st is RectTransform) ((RectTransform)t).CopyRect((RectTransform)st);
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            map[s] = g; map[st] = t;
            foreach (Component c in s.m_components)
            {
                if (c is Transform) continue;
                Component n = g.CreateComponent(c.GetType());
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in st.m_children) Shell(ch.gameObject, t, asAsset, map, pairs);
            return g;
        }

        internal static Object CloneObject(Object original)
        {
            Type type = original.GetType();
            Object copy = (Object)RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.m_name = original.name + "(Clone)";
            return copy;
        }

        static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(ScriptableObject) || t == typeof(object);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            CopyFieldsOf(src.GetType(), src, dst, map, 0);
            if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
        }

        static void CopyFieldsOf(Type type, object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
            {
                bool engine = t.Assembly == s_engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !Serialization.IsSerialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if ((object)uo != null) { object m; return map.TryGetValue(uo, out m) ? m : uo; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            Delegate dg = v as Delegate;
            if (dg != null)
            {
                // A listener bound to an object of the copied tree is bound to its copy (as Unity's persistent listeners).
                object target;
                if (dg.GetInvocationList().Length == 1 && dg.Target is Object && map.TryGetValue(dg.Target, out target))
                    return Delegate.CreateDelegate(t, target, dg.Method, false) ?? v;
                return v;
            }
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return a.Clone();
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v, n = (IList)Activator.CreateInstance(t);
                foreach (object o in l) n.Add(CopyValue(o, map, depth + 1));
                return n;
            }
            if (v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary d = (IDictionary)v, n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) n[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                return n;
            }
            if (t.Assembly == typeof(object).Assembly)
            {
                // Other generic collections (HashSet, Queue...): a new one of the copied items.
                if (!t.IsGenericType || t.GetGenericArguments().Length != 1 || !(v is IEnumerable)) return v;
                Type it = t.GetGenericArguments()[0];
                ConstructorInfo ctor = t.GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(it) });
                if (ctor == null) return v;
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(it));
                foreach (object o in (IEnumerable)v) items.Add(CopyValue(o, map, depth + 1));
                return ctor.Invoke(new object[] { items });
            }
            if (t.IsValueType)
            {
                if (t.Assembly == s_engine) return v;
                object box = v;
                CopyFieldsOf(t, v, box, map, depth + 1);
                return box;
            }
            if (!t.IsSerializable && t.Assembly != s_engine) return v;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFieldsOf(t, v, copy, map, depth + 1);
            return copy;
        }
    }

    /// <summary>Unity's rule for which fields of a script are serialized (and so copied and read from prefab data).</summary>
    internal static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType, 0);
        }

        internal static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && IsSerializableType(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializableType(t.GetGenericArguments()[0], 1);
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType || t.IsSerializable;
            if (t.Assembly == typeof(object).Assembly) return false;
            // Delegates, interfaces and generic types are never serialized here, unlike Unity,
            // which serializes a field of a [Serializable] generic class type and, with
            // [SerializeReference], an interface-typed field.
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsGenericType) return false;
            return t.IsSerializable;
        }
    }
}

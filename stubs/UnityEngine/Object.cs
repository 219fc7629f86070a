// Stand-in for the Unity engine (UnityEngine): UnityEngine.Object ("fake null", Instantiate, Destroy, Find). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed, m_destroying;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) => m_name = value ?? "";
        public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool Alive(Object o) => o is not null && !o.m_destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => Alive(exists);
        public override bool Equals(object other) => other is null ? m_destroyed : ReferenceEquals(this, other);
        public override int GetHashCode() => m_id;

        // Copy of a plain (non-scene) object; subclasses with mutable reference data deepen it.
        internal virtual Object CloneRaw()
        {
            var c = (Object)MemberwiseClone();
            c.m_id = ++s_nextId;
            c.m_destroyed = c.m_destroying = false;
            return c;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj, true);
        /// <summary>
        /// In this stub the body is empty, so the object gets no special treatment. Unity moves the
        /// object's root GameObject into a scene that is kept when other scenes load, so it
        /// survives a scene change.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindAll(typeof(T)).FirstOrDefault();
    }

    // Instantiate: deep copy of a GameObject tree, copying the fields Unity would serialize and
    // remapping references that point inside the copied tree to their copies.
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is not null)
            {
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                GameObject clone = CloneTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform))
                        CopyFields(sc, pair.Value, map, 0);
                Transform st = srcGo.transform, ct = clone.transform;
                if (Object.Alive(parent))
                {
                    ct.SetParentRaw(parent);
                    if (hasPose) { ct.position = pos; ct.rotation = rot; }
                    else if (worldStays) { ct.position = st.position; ct.rotation = st.rotation; }
                }
                else
                {
                    ct.localPosition = hasPose ? pos : st.position;
                    ct.localRotation = hasPose ? rot : st.rotation;
                }
                if (clone.activeInHierarchy) clone.OnHierarchyActive(true);
                return original is GameObject ? clone : map[original];
            }
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateRaw(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = so.name + "(Clone)";
                ScriptableObject.Init(copy);
                return copy;
            }
            var raw = original.CloneRaw();
            raw.name = original.name + "(Clone)";
            return raw;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_activeSelf = src.m_activeSelf;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go; map[st] = t;
            foreach (var c in src.m_components.ToArray())
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                go.AttachRaw(nc);
                map[c] = nc;
            }
            foreach (var child in st.m_children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParentRaw(t);
            return go;
        }

        static bool IsEngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static bool IsSerializedField(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerializedField(f))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, depth + 1));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth));
                return nl;
            }
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine" || depth > 10) return v;
                CopyFields(v, v, map, depth); // v is a boxed copy already
                return v;
            }
            if (depth > 10) return null;
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, copy, map, depth);
            return copy;
        }
    }
}

// Stand-in for Unity's UnityEngine.Object (engine; not rebuilt): names, "fake null" for destroyed objects,
// Destroy, DontDestroyOnLoad, Instantiate (prefab cloning with reference remapping) and FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine.Object with a destroyed flag behind its null comparisons, hands
    /// destruction to the runtime's queue, and builds Instantiate on Cloner. Cloner first rebuilds
    /// the whole hierarchy, then copies fields through one reference map, so links inside the
    /// copied hierarchy point at the clone.
    /// </summary>
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c && c.m_GameObject is not null ? c.m_GameObject.name : m_Name; }
            set
            {
                if (this is Component c && c.m_GameObject is not null) c.m_GameObject.name = value;
                else m_Name = value;
            }
        }

        public static implicit operator bool(Object exists)
        {
            return exists is not null && !exists.m_Destroyed;
        }

        // Unity compares a destroyed object equal to null, and otherwise by reference.
        public static bool operator ==(Object x, Object y)
        {
            if (x is null && y is null) return true;
            if (y is null) return x.m_Destroyed;
            if (x is null) return y.m_Destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- destruction ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            Runtime.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            Runtime.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go is null || go.m_Destroyed) return;
            if (go.transform.m_Parent is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.SetSceneRecursive(SceneManagement.SceneManager.dontDestroyScene);
        }

        // ---- finding ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Runtime.objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.m_Components)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }

        // ---- instantiation ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, false, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Clone(original, parent, worldPositionStays, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, false, true, position, rotation);
        }

        static T Clone<T>(T original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (sourceGo is null)
            {
                // A ScriptableObject or other plain asset: a copy of its fields.
                Object copy = (Object)Runtime.CreateInstance(original.GetType());
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                map[original] = copy;
                Cloner.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }

            Runtime.BeginDefer();
            GameObject clone = null;
            Dictionary<object, object> refs;
            try
            {
                refs = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                clone = Cloner.CloneHierarchy(sourceGo, refs);
                clone.name = sourceGo.name + "(Clone)";
                Transform src = sourceGo.transform;
                Transform t = clone.transform;
                if (placed)
                {
                    if (parent is not null) t.SetParent(parent, false);
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (worldStays)
                {
                    t.localPosition = src.position;
                    t.m_LocalRotation = src.rotation;
                    t.localScale = src.lossyScale;
                    if (parent is not null) t.SetParent(parent, true);
                }
                else if (parent is not null)
                {
                    t.SetParent(parent, false);
                }
            }
            finally
            {
                Runtime.EndDefer(clone);
            }
            return (T)refs[original];
        }
    }

    // Deep copies of GameObject hierarchies and of serialized field values.
    internal static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject root = CloneObjects(source, null, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map);
            }
            return root;
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            source.transform.CopyLocalTo(go.transform);
            map[source.transform] = go.transform;
            if (parent is not null) go.transform.SetParent(parent, false);
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component from = source.m_Components[i];
                Component to = go.AddComponentUnwoken(from.GetType());
                if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
                map[from] = to;
                pairs.Add((from, to));
            }
            foreach (Transform child in source.transform.m_Children.ToArray())
            {
                CloneObjects(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] FieldsOf(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !Runtime.IsCoreType(t) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    if (engine)
                    {
                        // The engine's own components: all their state is copied.
                        list.Add(f);
                    }
                    else if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        // Game scripts: what Unity serializes (public or [SerializeField], not [NonSerialized]).
                        list.Add(f);
                    }
                }
            }
            FieldInfo[] result = list.ToArray();
            lock (s_Fields) s_Fields[type] = result;
            return result;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
            {
                object value = f.GetValue(from);
                if (!TryCopy(value, f.FieldType, map, out object copied)) continue;
                f.SetValue(to, copied);
            }
        }

        // Copies a serialized value: Unity objects are remapped to the clone's own ones, lists, arrays and
        // serializable classes are copied deeply. Returns false for values Unity does not serialize.
        static bool TryCopy(object value, Type declared, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null field stays null in the clone, whereas Unity's serializer gives a null list,
            // array or serializable-class field an empty value or a new instance.
            if (value == null) return !IsUnserializableType(declared);
            if (value is Object uo)
            {
                result = map.TryGetValue(uo, out object mapped) ? mapped : uo;
                return true;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return true;
            if (value is Delegate d)
            {
                // Delegates are copied and retargeted to the clone's objects; Unity does not
                // serialize delegate fields, so its clones leave them null.
                result = RebindDelegate(d, map);
                return true;
            }
            if (map.TryGetValue(value, out object done))
            {
                result = done;
                return true;
            }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Type elem = type.GetElementType();
                if (src.Rank != 1) return false;
                Array dst = Array.CreateInstance(elem, src.Length);
                map[value] = dst;
                for (int i = 0; i < src.Length; i++)
                {
                    TryCopy(src.GetValue(i), elem, map, out object e);
                    dst.SetValue(e, i);
                }
                result = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(type, src.Count);
                map[value] = dst;
                Type elem = type.GetGenericArguments()[0];
                foreach (object item in src)
                {
                    TryCopy(item, elem, map, out object e);
                    dst.Add(e);
                }
                result = dst;
                return true;
            }
            if (type.IsValueType)
            {
                if (type.Assembly == typeof(Object).Assembly && !HasReferenceFields(type)) return true;
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            if (IsUnserializableType(type)) return false;
            if ((type.Attributes & TypeAttributes.Serializable) != 0 || type.Assembly == typeof(Object).Assembly)
            {
                object copy = Runtime.CreateInstance(type);
                // Each instance is copied once and shared references stay shared; Unity serializes
                // such classes inline, so its clone gets a separate copy for each field that
                // shared one instance.
                map[value] = copy;
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            return false;
        }

        static bool HasReferenceFields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.FieldType.IsValueType) return true;
            }
            return false;
        }

        static bool IsUnserializableType(Type t)
        {
            if (t.IsInterface || t.IsPointer) return true;
            if (t.IsGenericType)
            {
                Type g = t.GetGenericTypeDefinition();
                if (g != typeof(List<>)) return !typeof(Delegate).IsAssignableFrom(t);
            }
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t == typeof(object)) return true;
            return false;
        }

        static Delegate RebindDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            Delegate result = null;
            foreach (Delegate p in parts)
            {
                Delegate np = p;
                if (p.Target is Object o && map.TryGetValue(o, out object mapped))
                {
                    np = Delegate.CreateDelegate(p.GetType(), mapped, p.Method);
                }
                result = Delegate.Combine(result, np);
            }
            return result;
        }
    }
}

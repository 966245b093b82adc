// Stand-in for Unity's UnityEngine.GameObject (engine; not rebuilt): components, active state, tag, layer,
// scene membership and the engine's messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates a GameObject: one list holds the transform first and then the added components,
    /// active state is read by walking parent transforms, and the object and each added component
    /// are registered with the runtime.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneManagement.SceneData m_Scene;
        Transform m_Transform;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components)
            {
                if (t == typeof(Transform) || t == typeof(RectTransform)) continue;
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            m_Scene = Runtime.creationScene ?? SceneManagement.SceneManager.activeSceneData;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Runtime.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t is not null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            Runtime.RefreshTree(this);
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, while Unity throws for a tag that is not defined in the
            // project.
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error
            // otherwise.
            set { m_Layer = value; }
        }

        public bool CompareTag(string tag)
        {
            // A plain string comparison, so an undefined tag just gives false; Unity logs an error
            // for a tag not defined in the project.
            return m_Tag == tag;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                throw new ArgumentException("A GameObject already has a Transform.");
            }
            Component c = AddComponentUnwoken(componentType);
            Runtime.RefreshObject(this);
            return c;
        }

        internal Component AddComponentUnwoken(Type componentType)
        {
            Component c = (Component)Runtime.CreateInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            Runtime.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is T t && !c.m_Destroyed) list.Add(t);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (includeInactive || child.m_GameObject.m_ActiveSelf) Collect(child.m_GameObject, includeInactive, list);
            }
        }

        // ---- messages ----

        // The engine's messages (physics, visibility): calls the method by name (any access, inherited too) on every
        // MonoBehaviour of this object.
        internal void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    Runtime.SendMessageTo(mb, methodName, value);
                }
            }
        }

        internal void SetSceneRecursive(SceneManagement.SceneData scene)
        {
            m_Scene = scene;
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.SetSceneRecursive(scene);
            }
        }
    }
}

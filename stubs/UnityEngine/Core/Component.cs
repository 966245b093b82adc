// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject (engine; not rebuilt).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        // Lifecycle state kept by the runtime.
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_MessagesFound;
        internal System.Reflection.MethodInfo m_Update;
        internal System.Reflection.MethodInfo m_LateUpdate;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject?.transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject is not null && !m_Destroyed) Runtime.RefreshObject(m_GameObject);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_OnEnableCalled && !m_Destroyed; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        // Starts the coroutine method of this object by name (any access), passing value if it takes one.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            IEnumerator routine = Runtime.CallCoroutineMethod(this, methodName, value);
            if (routine == null) return null;
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, this)) Coroutines.Kill(routine);
        }

        /// <summary>
        /// Unity also has StopCoroutine(string methodName); this stub has no such overload.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.StopByEnumerator(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Runtime.CreateInstance(type);
            Runtime.SendLifecycle(so, "Awake");
            Runtime.SendLifecycle(so, "OnEnable");
            return so;
        }
    }
}

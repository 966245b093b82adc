// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation
// (engine; not rebuilt). Scenes are builders registered by the host; loading one runs its builder.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal SceneManagement.LoadSceneMode m_Mode;
        internal bool m_Done;
        internal float m_Progress;

        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        // Stops at 0.9 while allowSceneActivation is false, as Unity's scene loads do.
        public float progress
        {
            get { return m_Progress; }
        }

        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        internal readonly string name;

        internal SceneData(string name)
        {
            this.name = name;
        }
    }

    public struct Scene
    {
        readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name
        {
            get { return m_Data?.name; }
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
        static SceneData s_Active;
        internal static SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            ResetState();
        }

        internal static SceneData activeSceneData
        {
            get { return s_Active; }
        }

        // Host: the builder that creates a scene's objects, as the scene file would hold them.
        public static void RegisterScene(string name, Action build)
        {
            s_Builders[name] = build;
        }

        public static int sceneCount
        {
            get { return s_Loaded.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        // Loads at once (the host starts the first scene with it).
        public static void LoadScene(string sceneName)
        {
            // Unity finishes this load in the next frame; here the old scenes are destroyed and
            // the builder runs before the call returns.
            if (!Exists(sceneName)) return;
            Activate(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Exists(sceneName)) return null;
            AsyncOperation op = new AsyncOperation { m_Scene = sceneName, m_Mode = mode };
            s_Pending.Add(op);
            return op;
        }

        static bool Exists(string sceneName)
        {
            if (sceneName != null && s_Builders.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        // Each frame: the first pending load finishes loading (progress 0.9) and is activated once allowed.
        internal static void ProcessPending()
        {
            if (s_Pending.Count == 0) return;
            AsyncOperation op = s_Pending[0];
            // Progress jumps straight to 0.9 in a single frame, where Unity's climbs step by step
            // while the scene loads in the background.
            if (op.m_Progress < 0.9f) op.m_Progress = 0.9f;
            if (!op.allowSceneActivation) return;
            s_Pending.RemoveAt(0);
            Activate(op.m_Scene, op.m_Mode);
            op.m_Progress = 1f;
            op.m_Done = true;
        }

        static void Activate(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_Loaded.ToArray())
                {
                    Runtime.DestroyScene(old);
                }
                s_Loaded.Clear();
            }
            SceneData scene = new SceneData(sceneName);
            s_Loaded.Add(scene);
            if (mode == LoadSceneMode.Single || s_Active == null) s_Active = scene;

            SceneData previous = Runtime.creationScene;
            Runtime.creationScene = scene;
            Runtime.BeginDefer();
            try
            {
                s_Builders[sceneName]();
            }
            finally
            {
                Runtime.EndDefer();
                Runtime.creationScene = previous;
            }
            // Objects destroyed while the scene woke (duplicate singletons) are gone before it runs.
            Runtime.RunDestroyQueue();

            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((UnityAction<Scene, LoadSceneMode>)d)(new Scene(scene), mode);
                }
                catch (Exception e)
                {
                    Runtime.LogException(e);
                }
            }
        }

        internal static void ResetState()
        {
            s_Builders.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            sceneLoaded = null;
            dontDestroyScene = new SceneData("DontDestroyOnLoad");
            // Before any load there is one empty, untitled scene, as in Unity.
            s_Active = new SceneData("");
            s_Loaded.Add(s_Active);
        }
    }
}

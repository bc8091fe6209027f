// Stand-in for Unity's UnityEngine.SceneManagement (scenes are registered by stand-in API and built in code).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal int m_BuildIndex;
        internal string m_Name;

        public int buildIndex
        {
            get { return m_BuildIndex; }
        }

        public string name
        {
            get { return m_Name; }
        }

        public bool isLoaded
        {
            // True for any Scene that has a name, so a Scene value kept from before a Single load
            // still reports loaded. Unity reports false once that scene has been unloaded.
            get { return m_Name != null; }
        }

        public bool IsValid()
        {
            return m_Name != null;
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return EngineLoop.activeScene;
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineLoop.RequestLoad(sceneBuildIndex, mode, null);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineLoop.RequestLoad(EngineLoop.SceneIndex(sceneName), mode, null);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return EngineLoop.RequestLoad(sceneBuildIndex, mode, new AsyncOperation());
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return EngineLoop.RequestLoad(EngineLoop.SceneIndex(sceneName), mode, new AsyncOperation());
        }

        // After EngineLoop.Reset: handlers of objects that no longer exist are dropped.
        internal static void DropDestroyedHandlers()
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                Object target = handler.Target as Object;
                if (!ReferenceEquals(target, null) && target.m_Destroyed)
                {
                    sceneLoaded -= handler;
                }
            }
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        class SceneLoad
        {
            public int index;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
        internal static Scene activeScene = MakeScene(0);

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static void ClearScenes()
        {
            scenes.Clear();
        }

        static Scene MakeScene(int index)
        {
            KeyValuePair<string, Action> s;
            string name = scenes.TryGetValue(index, out s) ? s.Key : "Scene" + index;
            return new Scene { m_BuildIndex = index, m_Name = name };
        }

        internal static int SceneIndex(string name)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
            {
                if (s.Value.Key == name)
                {
                    return s.Key;
                }
            }
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return -1;
        }

        internal static AsyncOperation RequestLoad(int index, LoadSceneMode mode, AsyncOperation op)
        {
            if (index < 0)
            {
                return null;
            }
            // Any index of zero or more is queued. An index that was never registered loads as an
            // empty scene named Scene plus the index. Unity logs an error and loads nothing for a
            // build index that is not in the build settings.
            pendingLoads.Add(new SceneLoad { index = index, mode = mode, op = op });
            return op;
        }

        // End of frame: loads run in order; an async load held by allowSceneActivation waits at 0.9.
        static void ProcessLoads()
        {
            while (pendingLoads.Count > 0)
            {
                SceneLoad load = pendingLoads[0];
                if (load.op != null)
                {
                    // An async load's progress jumps to 0.9 at the first end of frame. In Unity it
                    // rises over several frames.
                    load.op.m_Progress = Math.Max(load.op.m_Progress, 0.9f);
                    if (!load.op.allowSceneActivation)
                    {
                        return;
                    }
                }
                pendingLoads.RemoveAt(0);
                LoadNow(load.index, load.mode);
                if (load.op != null)
                {
                    load.op.m_Progress = 1f;
                    load.op.m_IsDone = true;
                }
                ProcessDestroys();
            }
        }

        static void LoadNow(int index, LoadSceneMode mode)
        {
            Scene scene = MakeScene(index);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_Persistent)
                    {
                        DestroyNow(go);
                    }
                }
                activeScene = scene;
            }
            KeyValuePair<string, Action> s;
            if (scenes.TryGetValue(index, out s) && s.Value != null)
            {
                suspend++;
                try
                {
                    s.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    suspend--;
                }
                Sweep();
            }
            SceneManager.RaiseSceneLoaded(scene, mode);
        }
    }
}

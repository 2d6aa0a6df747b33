// Stand-in for Unity's UnityEngine.SceneManagement: the host registers a builder per scene name;
// LoadSceneAsync reaches 0.9 over a few frames, then the old scene goes and the new one is built.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string activeScene = "";
        private static string loadingScene;
        private static AsyncOperation loading;

        public static void Register(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        /// <summary>Host: builds the first scene; it gets no OnLevelWasLoaded.</summary>
        public static void LoadFirst(string sceneName)
        {
            Build(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Any name is accepted here, and an unregistered one fails only when Build looks it
            // up, whereas Unity's LoadSceneAsync logs an error and returns null at once for a
            // scene it cannot load.
            loadingScene = sceneName;
            loading = new AsyncOperation();
            return loading;
        }

        private static void Build(string sceneName)
        {
            activeScene = sceneName;
            Engine.Building = true;
            Engine.built.Clear();
            try
            {
                builders[sceneName]();
            }
            finally
            {
                Engine.Building = false;
            }
            List<GameObject> made = new List<GameObject>(Engine.built);
            Engine.built.Clear();
            foreach (GameObject go in made)
            {
                if (go.transform.parent == null)
                {
                    Engine.Activate(go);
                }
            }
        }

        internal static void Tick()
        {
            if (loading == null)
            {
                return;
            }
            if (loading.progress < 0.9f)
            {
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                return;
            }
            if (!loading.allowSceneActivation)
            {
                return;
            }
            AsyncOperation operation = loading;
            loading = null;
            Engine.DestroySceneObjects();
            Build(loadingScene);
            Engine.SendToAll("OnLevelWasLoaded");
            operation.progress = 1f;
            operation.isDone = true;
        }

        internal static void Reset()
        {
            builders.Clear();
            activeScene = "";
            loading = null;
        }
    }
}

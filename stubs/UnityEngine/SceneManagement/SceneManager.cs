// Stand-in for Unity's UnityEngine.SceneManagement: a scene load destroys what DontDestroyOnLoad did not keep,
// records the scene's name and prints "scene: NAME". Scenes are assets and are not written, so nothing is created.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// LoadScene only queues the name in PlayerLoop.pendingScene; FinishLoad later clears the
    /// scene, completes queued async operations and raises sceneLoaded.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Boot", buildIndex = 0 };

        /// <summary>Every scene loaded since the engine started or was reset, in order.</summary>
        public static readonly List<string> LoadedScenes = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The mode is ignored, so an additive load still destroys the current scene's root
            // objects, unlike Unity.
            PlayerLoop.pendingScene = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene("Scene" + sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            PlayerLoop.pendingSceneOps.Add(op);
            LoadScene(sceneName);
            return op;
        }

        internal static void FinishLoad()
        {
            string sceneName = PlayerLoop.pendingScene;
            PlayerLoop.pendingScene = null;
            foreach (var go in PlayerLoop.Objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) PlayerLoop.DestroyNow(go);
            // buildIndex counts loads here, unlike Unity, which takes it from the build settings.
            active = new Scene { name = sceneName, buildIndex = LoadedScenes.Count + 1 };
            LoadedScenes.Add(sceneName);
            Console.WriteLine("scene: " + sceneName);
            foreach (var op in PlayerLoop.pendingSceneOps) op.isDone = true;
            PlayerLoop.pendingSceneOps.Clear();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void ResetScenes()
        {
            active = new Scene { name = "Boot", buildIndex = 0 };
            LoadedScenes.Clear();
            sceneLoaded = null;
        }
    }
}

// Stand-in for the Unity engine's scene manager: scenes are the ones the host registered.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return EngineHost.activeScene; }

        public static void LoadScene(int sceneBuildIndex) { Immediate(LoadSceneAsync(sceneBuildIndex)); }
        public static void LoadScene(string sceneName) { Immediate(LoadSceneAsync(sceneName)); }
        static void Immediate(AsyncOperation op) { if (op != null) op.async = false; }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode argument is dropped in this stub, so Additive is handled like Single, unlike
        /// Unity, where Additive keeps the loaded scenes.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = EngineHost.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return null; }
            return LoadSceneAsync(index, mode);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = Request(sceneBuildIndex);
            if (op != null) EngineHost.pendingLoad = op;
            return op;
        }

        internal static AsyncOperation Request(int index)
        {
            if (index < 0 || index >= EngineHost.scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings"); return null; }
            return new AsyncOperation { sceneIndex = index };
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        internal bool async = true;
        public float progress { get; internal set; }
        public bool isDone { get { return progress >= 1f; } }
    }
}

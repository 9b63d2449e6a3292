// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). Scenes are not written: a load
// destroys every scene object at the end of the frame and raises sceneLoaded so the host builds the scene.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static string active = "", pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Reset()
        {
            active = "";
            pending = null;
            sceneLoaded = null;
        }

        internal static void ApplyPendingLoad()
        {
            if (pending == null) return;
            Host.DestroyAll();
            active = pending;
            pending = null;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

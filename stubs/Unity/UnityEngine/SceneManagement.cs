// Stand-in for UnityEngine.SceneManagement: scenes are loaded through the builders the host
// registers by name (Engine.AddScene); a single load destroys what is not DontDestroyOnLoad.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name => m_Data?.name;
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public bool IsValid() => m_Data != null;
        public int handle => m_Data?.GetHashCode() ?? 0;

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public override bool Equals(object obj) => obj is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(IndexOf(sceneName), mode, false);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Engine.RequestScene(sceneBuildIndex, mode, false);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex, LoadSceneMode.Single, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestScene(IndexOf(sceneName), mode, true);

        private static int IndexOf(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            // An unknown name logs Unity's error text here. Unity then loads nothing, but in this
            // stub every LoadScene and LoadSceneAsync overload that takes a name still hands the
            // -1 index to Engine.RequestScene.
            if (index < 0)
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return index;
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}

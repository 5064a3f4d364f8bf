// Stand-in for UnityEngine.SceneManagement: a list of loaded scene names. What a name holds is
// registered by the host (EngineHost.RegisterScene); a name with no builder loads empty. Loads and
// unloads take effect at the end of the frame; an async load holds at exactly 0.9 until
// allowSceneActivation.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly EngineHost.SceneData data;
        internal Scene(EngineHost.SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;
    }

    public static class SceneManager
    {
        public static int sceneCount => EngineHost.loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene(EngineHost.loaded[index]);
        public static Scene GetActiveScene() => new Scene(EngineHost.loaded.FirstOrDefault());

        public static void LoadScene(int sceneBuildIndex) => LoadScene(EngineHost.SceneName(sceneBuildIndex));
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) =>
            EngineHost.QueueSceneOp(() => EngineHost.LoadNow(sceneName, mode));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { loads = true };
            EngineHost.QueueSceneOp(() => EngineHost.LoadNow(sceneName, mode), op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            EngineHost.QueueSceneOp(() => { if (scene.isLoaded) EngineHost.DestroyScene(scene.data); }, op);
            return op;
        }
    }
}

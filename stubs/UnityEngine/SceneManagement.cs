// Stand-in for Unity (UnityEngine.SceneManagement: SceneManager, Scene, LoadSceneMode). There are no scene files: the
// host registers each scene as a builder (name, build index, Action creating its GameObjects). Objects created belong to
// the active scene. LoadScene runs the builder at once; LoadSceneAsync and UnloadSceneAsync act on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly SceneManager.SceneData data;
        internal Scene(SceneManager.SceneData data) { this.data = data; }
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public GameObject[] GetRootGameObjects() { var d = data; return PlayerLoop.objects.Where(g => g.transform.parent == null && g.sceneData == d).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal class SceneData { public string name; public int buildIndex; public Action build; public bool loaded; }

        static readonly List<SceneData> registered = new List<SceneData>(), scenes = new List<SceneData>();
        internal static SceneData activeScene, dontDestroyOnLoad;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        static SceneManager() => Reset();

        internal static void Reset()
        {
            scenes.Clear(); registered.Clear();
            dontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            activeScene = new SceneData { name = "", buildIndex = -1, loaded = true };
            scenes.Add(activeScene);
            sceneLoaded = null; sceneUnloaded = null;
        }

        public static void Register(string name, int buildIndex, Action build) => registered.Add(new SceneData { name = name, buildIndex = buildIndex, build = build });

        static SceneData Named(string name) => registered.FirstOrDefault(s => s.name == name) ?? throw new ArgumentException("Scene '" + name + "' is not registered");

        public static Scene GetActiveScene() => new Scene(activeScene);
        public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(s => s.loaded && s.name == name));
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(scenes.FirstOrDefault(s => s.loaded && s.buildIndex == buildIndex));
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            activeScene = scenes.First(s => new Scene(s) == scene);
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Load(Named(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Later(Named(sceneName), s => Load(s, mode));
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Later(scenes.FirstOrDefault(s => s.loaded && s.name == sceneName), Unload);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Later(scenes.FirstOrDefault(s => s.loaded && new Scene(s) == scene), Unload);

        static AsyncOperation Later(SceneData scene, Action<SceneData> act)
        {
            if (scene == null) { Debug.LogError("Scene is invalid or not loaded"); return null; }
            var op = new AsyncOperation { progress = 0.5f };
            PlayerLoop.nextFrame.Add(() => { act(scene); op.Finish(); });
            return op;
        }

        static void Load(SceneData scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToArray()) Unload(s);
            scene = new SceneData { name = scene.name, buildIndex = scene.buildIndex, build = scene.build, loaded = true };
            scenes.Add(scene);
            var previous = activeScene;
            activeScene = scene;
            scene.build();
            if (mode == LoadSceneMode.Additive) activeScene = previous;
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }

        static void Unload(SceneData scene)
        {
            foreach (var go in new Scene(scene).GetRootGameObjects()) go.DestroyNow();
            scene.loaded = false;
            scenes.Remove(scene);
            if (activeScene == scene) activeScene = scenes.FirstOrDefault(s => s.loaded) ?? new SceneData { name = "", buildIndex = -1, loaded = true };
            sceneUnloaded?.Invoke(new Scene(scene));
        }
    }
}

// Stand-in for UnityEngine.SceneManagement (Unity does not run here): scenes are built by the
// builders the host registers; loads apply at the end of the frame, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        static int nextHandle;
        public readonly int handle = ++nextHandle;
        public string name;
        public bool loaded = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public int handle => data?.handle ?? 0;
        public bool IsValid() { return data != null; }
        /// <summary>
        /// There is no check here that the scene is valid and loaded. Unity throws an
        /// ArgumentException for a scene that is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return Engine.objects.Where(g => g && g.transform.parent == null && g.sceneData == d).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> buildOrder = new List<string>();
        static readonly List<(SceneData scene, LoadSceneMode mode)> pending = new List<(SceneData, LoadSceneMode)>();
        internal static SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
        static SceneData active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static SceneData ActiveScene
        {
            get
            {
                if (active == null) { active = new SceneData { name = "Untitled" }; scenes.Add(active); }
                return active;
            }
        }

        internal static void Reset()
        {
            scenes.Clear(); builders.Clear(); buildOrder.Clear(); pending.Clear();
            active = null; sceneLoaded = null;
            DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
        }

        public static int sceneCount => scenes.Count;
        public static Scene GetActiveScene() { return new Scene(ActiveScene); }
        public static Scene GetSceneAt(int index) { return new Scene(scenes[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(scenes.FirstOrDefault(s => s.name == name)); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !scenes.Contains(scene.data)) return false;
            active = scene.data;
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // An unknown name only logs in this stub. The scene is still listed and then loaded
            // empty at the end of the frame. Unity logs the error and loads nothing.
            if (!builders.ContainsKey(sceneName) && !buildOrder.Contains(sceneName))
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            // As in Unity, the scene is in the list at once, not loaded until the end of the frame.
            var scene = new SceneData { name = sceneName, loaded = false };
            scenes.Add(scene);
            pending.Add((scene, mode));
        }

        static string NameOf(int index) { return index >= 0 && index < buildOrder.Count ? buildOrder[index] : "#" + index; }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) { return Unload(scenes.FirstOrDefault(s => s.name == sceneName)); }

        static bool Unload(SceneData scene)
        {
            if (scene == null || !scenes.Contains(scene)) return false;
            foreach (var root in new Scene(scene).GetRootGameObjects()) Object.DestroyImmediate(root);
            scenes.Remove(scene);
            scene.loaded = false;
            if (active == scene) active = scenes.FirstOrDefault();
            Host.Print("[scene] unloaded \"" + scene.name + "\"");
            return true;
        }

        public static void MergeScenes(Scene sourceScene, Scene destinationScene)
        {
            if (!sourceScene.isLoaded || !destinationScene.isLoaded || sourceScene == destinationScene)
                throw new ArgumentException("MergeScenes needs two different loaded scenes");
            foreach (var root in sourceScene.GetRootGameObjects()) root.sceneData = destinationScene.data;
            if (active == sourceScene.data) active = destinationScene.data;
            Unload(sourceScene.data);
        }

        internal static void ApplyPending()
        {
            while (pending.Count > 0)
            {
                var (scene, mode) = pending[0];
                pending.RemoveAt(0);
                Load(scene, mode);
            }
        }

        /// <summary>Loads a scene now: a single load first destroys what the loaded scenes hold (not DontDestroyOnLoad objects).</summary>
        internal static Scene Load(string name, LoadSceneMode mode)
        {
            return Load(new SceneData { name = name }, mode);
        }

        static Scene Load(SceneData scene, LoadSceneMode mode)
        {
            string name = scene.name;
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToList()) if (s != scene && s.loaded) Unload(s);
            scenes.Remove(scene);
            scenes.Add(scene);
            scene.loaded = true;
            Host.Print("[scene] loaded \"" + name + "\"" + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            var previous = active ?? scene;
            active = scene;
            Engine.loading++;
            try { if (builders.TryGetValue(name, out var build)) build(); }
            finally
            {
                active = mode == LoadSceneMode.Single ? scene : previous;
                Engine.EndLoading();
            }
            sceneLoaded?.Invoke(new Scene(scene), mode);
            return new Scene(scene);
        }
    }
}

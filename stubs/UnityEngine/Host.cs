// The host surface of the Unity stand-in (not Unity API; the game never calls it): what the player,
// the editor's inspector, the devices and the physics engine do, for the start program and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Seconds of one frame of the frame loop.</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Each log line, errors prefixed "Error:".</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Whether log lines are also written to the console.</summary>
        public static bool Echo;
        public static int breaks;
        /// <summary>What lies under the gaze or pointer (there is no renderer), and where it is hit.</summary>
        public static GameObject GazeTarget;
        public static Vector3 GazePoint;
        /// <summary>Called on Reset, so other stand-ins can clear their state.</summary>
        public static event Action OnReset;

        internal static void Print(string line, bool error = false)
        {
            Log.Add(line);
            if (!Echo) return;
            if (error) Console.Error.WriteLine(line); else Console.WriteLine(line);
        }

        public static bool Logged(string part) { return Log.Any(l => l.Contains(part)); }
        public static IEnumerable<string> Errors => Log.Where(l => l.StartsWith("Error:") || l.StartsWith("Exception:"));

        /// <summary>Clears every object, scene, input, time, registration and the log. persistentDataPath is where PlayerPrefs are saved.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            Engine.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Resources.registered.Clear();
            Log.Clear();
            breaks = 0;
            Echo = false;
            GazeTarget = null;
            GazePoint = Vector3.zero;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.quitRequested = false;
            if (persistentDataPath != null) Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Unload();
            EventSystems.EventSystem.current = null;
            GUILayout.labels.Clear();
            OnReset?.Invoke();
        }

        /// <summary>A restart of the app: everything goes but what PlayerPrefs saved to its file.</summary>
        public static void Restart()
        {
            var builders = SceneManager.builders.ToList();
            var order = SceneManager.buildOrder.ToList();
            var resources = Resources.registered.ToList();
            Reset();
            foreach (var b in builders) SceneManager.builders[b.Key] = b.Value;
            SceneManager.buildOrder.AddRange(order);
            foreach (var r in resources) Resources.registered[r.Key] = r.Value;
        }

        // ---- frames ----
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count && !Application.quitRequested; i++) Engine.Frame(FrameTime);
        }
        public static void Seconds(float seconds) { Frame(Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 1e-4f))); }
        /// <summary>Runs frames until the condition holds; false if it still does not after the given seconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            for (float t = 0; t < maxSeconds && !Application.quitRequested; t += FrameTime)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        // ---- scenes, prefabs, resources ----
        public static void Scene(string name, Action build) { SceneManager.builders[name] = build; }
        public static void BuildOrder(params string[] names) { SceneManager.buildOrder.Clear(); SceneManager.buildOrder.AddRange(names); }
        /// <summary>Loads a scene now, as the player loads its first scene.</summary>
        public static Scene LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { return SceneManager.Load(name, mode); }

        /// <summary>Builds objects as a scene holds them: Awake and OnEnable run after the build, with the fields set.</summary>
        public static void Build(Action build)
        {
            Engine.loading++;
            try { build(); } finally { Engine.EndLoading(); }
        }
        public static T Build<T>(Func<T> build)
        {
            T result = default(T);
            Build(() => { result = build(); });
            return result;
        }

        /// <summary>A prefab: a template object in no scene that runs no life cycle until it is instantiated.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            bool was = Engine.creatingPrefab;
            Engine.creatingPrefab = true;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { Engine.creatingPrefab = was; }
        }
        /// <summary>A data asset (ScriptableObject) with its fields set, as the asset file holds them.</summary>
        public static T Asset<T>(Action<T> set = null) where T : ScriptableObject
        {
            var a = (T)Activator.CreateInstance(typeof(T), true);
            set?.Invoke(a);
            Engine.assets.Add(a);
            Engine.CallMessage(a, "OnEnable");
            return a;
        }
        public static void Resource(string path, Object obj) { Resources.registered[path] = obj; }

        // ---- the inspector ----
        static FieldInfo Field(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }
        /// <summary>Sets a serialized field by name, as the inspector does.</summary>
        public static T Set<T>(T obj, string field, object value)
        {
            Field(obj.GetType(), field).SetValue(obj, value);
            return obj;
        }
        public static T Get<T>(object obj, string field) { return (T)Field(obj.GetType(), field).GetValue(obj); }

        /// <summary>Wires a persistent listener into a UnityEvent, as the inspector does (call state RuntimeOnly).</summary>
        public static void Listen(Events.UnityEventBase unityEvent, Delegate call) { unityEvent.AddPersistent(call); }

        // ---- physics contacts (there is no collision detection) ----
        /// <summary>Two colliders start to overlap: OnTriggerEnter (or OnCollisionEnter) on both, as the physics engine sends it.</summary>
        public static void Contact(Collider a, Collider b) { Contact(a, b, "Enter"); }
        public static void ContactEnd(Collider a, Collider b) { Contact(a, b, "Exit"); }
        static void Contact(Collider a, Collider b, string phase)
        {
            if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            bool trigger = a.isTrigger || b.isTrigger;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                var receivers = new List<GameObject> { self.gameObject };
                var body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
                foreach (var go in receivers)
                    go.SendMessage(trigger ? "OnTrigger" + phase : "OnCollision" + phase,
                        trigger ? (object)other : new Collision { collider = other },
                        SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- devices ----
        public static RuntimePlatform Platform { get => Application.platform; set => Application.platform = value; }
        public static void KeyDown(KeyCode key) { Input.down.Add(key); }
        public static void KeyUp(KeyCode key) { Input.up.Add(key); }
        public static void MouseDown(int button = 0) { Input.mouseDown[button] = true; }
        /// <summary>A finger touches the screen (phase Began this frame, then Stationary).</summary>
        public static void TouchBegin() { Input.touchList = new[] { new Touch { phase = TouchPhase.Began } }; }
        /// <summary>The finger lifts (phase Ended this frame, then no touch).</summary>
        public static void TouchEnd()
        {
            for (int i = 0; i < Input.touchList.Length; i++) Input.touchList[i].phase = TouchPhase.Ended;
        }
        public static DeviceOrientation Orientation { get => Input.deviceOrientation; set => Input.deviceOrientation = value; }

        // ---- the app ----
        /// <summary>Sends OnApplicationPause to every script, as the OS does when the app goes to the background and back.</summary>
        public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        /// <summary>Quits the app: OnApplicationQuit on every script, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            Application.quitRequested = true;
        }
        static void Broadcast(string message, object arg)
        {
            foreach (var mb in Engine.behaviours.ToArray()) if (mb) Engine.CallMessage(mb, message, arg);
        }
    }
}

// Stand-in for the Unity player: the frame loop on game time, the message order (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy), scene loading through the host's scene builders,
// Time, Application, PlayerPrefs, Resources, Debug and the Task scheduler that runs continuations
// on the frame loop. The host (host/Program.cs) and the tests drive it through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime = 1f / 30f;
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<KeyValuePair<string, AsyncOperation>> levelRequests = new List<KeyValuePair<string, AsyncOperation>>();
        internal static int loading, buildingAsset, frameCount;
        internal static string loadedLevel = "";
        static readonly FrameScheduler scheduler = new FrameScheduler();

        // The scenes and assets (prefabs, ScriptableObjects) that the missing .unity and .prefab files would hold.
        public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneNames.Add(name); scenes[name] = build; }
        public static void RegisterAsset(string path, Func<Object> build) { assetBuilders[path] = build; }

        // A fresh player: no objects, game time 0, PlayerPrefs read from the given folder.
        public static void Reset(string persistentDataPath)
        {
            objects.Clear(); behaviours.Clear(); toAwake.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); animators.Clear(); agents.Clear(); assets.Clear(); levelRequests.Clear();
            Errors.Clear(); OpenedUrls.Clear(); Holoville.HOTween.HOTween.running.Clear();
            frameCount = 0; loading = 0; buildingAsset = 0; loadedLevel = "";
            Time.time = Time.realtimeSinceStartup = 0f; Time.timeScale = 1f; Time.deltaTime = FrameTime;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
            PlayerPrefs.Load();
        }

        public static void LoadFirstScene(string name) { LoadLevelNow(name, false); }

        // Runs frames until the given game time has passed.
        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds - FrameTime / 2f;
            do Frame(); while (Time.realtimeSinceStartup < end);
        }

        public static void Quit()
        {
            RunOnLoop(() => { foreach (MonoBehaviour b in Live()) Messages.Call(b, "OnApplicationQuit"); });
            PlayerPrefs.Save();
        }

        public static void Pause(bool paused)
        {
            RunOnLoop(() => { foreach (MonoBehaviour b in Live()) Messages.Call(b, "OnApplicationPause", paused, true); });
        }

        // Runs an action as part of the frame loop (as input arrives in Unity), so that task continuations stay on it.
        public static void RunOnLoop(Action action)
        {
            var task = new Task(() => { try { action(); } catch (Exception e) { Exception(e); } });
            task.RunSynchronously(scheduler);
            scheduler.Drain();
        }

        public static void Frame()
        {
            RunOnLoop(FrameBody);
        }

        static void FrameBody()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // realtimeSinceStartup advances by one frame's length per frame, ignoring timeScale,
            // not by wall-clock time as in Unity.
            Time.realtimeSinceStartup += FrameTime;
            Time.frameCount = frameCount;

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && Runs(b)) { b.started = true; Messages.Call(b, "Start"); }

            // FixedUpdate runs exactly once per frame, before Update. Unity runs it zero or more
            // times per frame on its own fixed step.
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b) && b.started) Messages.Call(b, "FixedUpdate");
            ResumeCoroutines(0);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b) && b.started) Messages.Call(b, "Update");
            Holoville.HOTween.HOTween.Update();

            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.rate >= 0) inv.due += Math.Max(inv.rate, FrameTime); else invokes.Remove(inv);
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                Messages.Call(inv.target, inv.method);
            }
            ResumeCoroutines(1);
            foreach (Animator a in animators.ToArray()) if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTime);
            foreach (NavMeshAgent a in agents.ToArray()) if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Runs(b) && b.started) Messages.Call(b, "LateUpdate");
            ResumeCoroutines(2);

            foreach (var d in destroyQueue.ToArray())
                if (d.Key <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Value); }

            while (levelRequests.Count > 0)
            {
                var req = levelRequests[0];
                levelRequests.RemoveAt(0);
                bool additive = req.Key.StartsWith("+");
                LoadLevelNow(additive ? req.Key.Substring(1) : req.Key, additive);
                if (req.Value != null) req.Value.isDone = true;
            }
            PlayerPrefs.SaveIfChanged();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }
        static IEnumerable<MonoBehaviour> Live() { return behaviours.ToArray().Where(b => !b.destroyed && b.gameObject.activeInHierarchy); }

        static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.Ready(phase)) c.Step();
                if (c.done) coroutines.Remove(c);
            }
        }

        internal static void Exception(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Errors.Add(text);
            Output(text);
        }

        internal static void RequestLevel(string name, AsyncOperation op) { levelRequests.Add(new KeyValuePair<string, AsyncOperation>(name, op)); }

        static void LoadLevelNow(string name, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
                loadedLevel = name;
            }
            loading++;
            try { build(); }
            catch (Exception e) { Exception(e); }
            finally { loading--; }
            Awaken();
            if (!additive)
                foreach (MonoBehaviour b in Live()) Messages.Call(b, "OnLevelWasLoaded", sceneNames.IndexOf(name), true);
        }

        internal static void Added(Component c)
        {
            if (c is Animator) animators.Add((Animator)c);
            if (c is NavMeshAgent) agents.Add((NavMeshAgent)c);
            var b = c as MonoBehaviour;
            if (b == null) return;
            behaviours.Add(b);
            toAwake.Add(b);
            if (loading == 0) Awaken();
        }

        // Awake (and OnEnable) for the components that were added while a scene or clone was being built.
        internal static void Awaken()
        {
            if (loading > 0) return;
            foreach (MonoBehaviour b in toAwake.ToArray())
            {
                if (b.destroyed || b.awoken) { toAwake.Remove(b); continue; }
                if (!b.gameObject.activeInHierarchy) continue;
                toAwake.Remove(b);
                b.awoken = true;
                Messages.Call(b, "Awake");
                if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Messages.Call(b, "OnEnable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour b, bool enabled)
        {
            if (!b.awoken) { Awaken(); return; }
            Messages.Call(b, enabled ? "OnEnable" : "OnDisable");
        }

        // Changes the hierarchy or an active flag, and sends OnEnable/OnDisable (and a first Awake) to whoever it affects.
        internal static void ChangeActive(GameObject root, Action change)
        {
            var before = new Dictionary<MonoBehaviour, bool>();
            foreach (Component c in root.GetComponentsInChildren(typeof(MonoBehaviour), true)) before[(MonoBehaviour)c] = c.gameObject.activeInHierarchy;
            change();
            if (root.asset) return;
            foreach (var pair in before)
            {
                MonoBehaviour b = pair.Key;
                bool now = b.gameObject.activeInHierarchy;
                if (now == pair.Value || b.destroyed) continue;
                if (!now)
                {
                    foreach (Coroutine co in b.coroutines.ToArray()) co.done = true;
                    b.coroutines.Clear();
                    if (b.awoken && b.enabled) Messages.Call(b, "OnDisable");
                }
                else if (b.awoken && b.enabled) Messages.Call(b, "OnEnable");
            }
            Awaken();
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null && !c.destroyed)
            {
                if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Messages.Call(b, "OnDisable");
                if (b.awoken) Messages.Call(b, "OnDestroy");
                foreach (Coroutine co in b.coroutines.ToArray()) co.done = true;
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.target == (object)b);
            }
            c.destroyed = true;
            if (c is Animator) animators.Remove((Animator)c);
            if (c is NavMeshAgent) agents.Remove((NavMeshAgent)c);
        }

        internal static Object LoadAsset(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset) && asset != null) return asset;
            Func<Object> builder;
            if (!assetBuilders.TryGetValue(path, out builder)) return null;
            buildingAsset++;
            try { asset = builder(); }
            finally { buildingAsset--; }
            if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = asset;
            return asset;
        }

        // Builds a placeholder asset object (a prefab, a blank texture) outside the scene.
        public static T BuildAsset<T>(Func<T> build) where T : Object
        {
            buildingAsset++;
            try { return build(); }
            finally { buildingAsset--; }
        }

        sealed class FrameScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued) { return TryExecuteTask(task); }
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
            internal void Drain()
            {
                for (int n = 0; n < 10000; n++)
                {
                    Task t;
                    lock (queue) { if (queue.Count == 0) return; t = queue.Dequeue(); }
                    TryExecuteTask(t);
                    if (t.IsFaulted) Exception(t.Exception.InnerException);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Returns the raw deltaTime with no smoothing, unlike Unity, which averages it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// Always reads as the frame time and ignores any value set, unlike Unity, where
        /// fixedDeltaTime is settable and defaults to 0.02 seconds.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } set { } }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Application
    {
        static string persistent;
        public static string persistentDataPath
        {
            // Unity picks a per-platform folder. Here it comes from the GAME_DATA_PATH environment
            // variable, or else a save folder under the working directory.
            get { return persistent ?? (persistent = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save")); }
            internal set { persistent = value; }
        }
        public static string dataPath { get { return Path.Combine(persistentDataPath, "Data"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                string setting = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                // Unity reports the operating system's language. Here the GAME_LANGUAGE
                // environment variable is parsed as an enum name, and English is used when it is
                // absent or does not parse.
                return setting != null && Enum.TryParse(setting, out lang) ? lang : SystemLanguage.English;
            }
        }
        public static string loadedLevelName { get { return Engine.loadedLevel; } }

        public static void LoadLevel(string name) { Engine.RequestLevel(name, null); }
        /// <summary>
        /// The operation completes at the end of the frame in which it was requested, and progress
        /// jumps straight from 0 to 1. Unity loads over several frames and reports partial
        /// progress.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.RequestLevel(name, op); return op; }
        public static void LoadLevelAdditive(string name) { Engine.RequestLevel("+" + name, null); }
        /// <summary>
        /// Records and prints the address instead of opening it, as Unity would.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Engine.Output("OpenURL: " + url); }
        /// <summary>
        /// Only prints a line; the Unity player would close.
        /// </summary>
        public static void Quit() { Engine.Output("Application.Quit"); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    // Offline: every download fails at once, as with no network.
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string error { get { return "Could not resolve host: no network here"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public AudioClip audioClip { get { return null; } }
        // A bundle in StreamingAssets is a local file, not a download: it opens (its art is blank).
        public AssetBundle assetBundle { get { return url.StartsWith(Application.streamingAssetsPath) ? new AssetBundle() : null; } }
        /// <summary>
        /// Empty body: the texture is left unchanged, whereas Unity fills it from the downloaded
        /// image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public void Dispose() { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static bool changed;
        /// <summary>
        /// PlayerPrefs live in a tab-separated text file in persistentDataPath. The file is
        /// rewritten at the end of any frame after a change. Unity uses a per-platform store
        /// written on Save or quit.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); changed = true; }
        public static void Save() { changed = true; SaveIfChanged(); }

        static void Set(string key, object value) { values[key] = value; changed = true; }

        internal static void SaveIfChanged()
        {
            if (!changed) return;
            changed = false;
            var sb = new StringBuilder();
            foreach (var pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        internal static void Load()
        {
            values.Clear();
            changed = false;
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), text = Unescape(p[2]);
                if (p[0] == "i") values[key] = int.Parse(text);
                else if (p[0] == "f") values[key] = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                else values[key] = text;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        internal TextAsset(string name, byte[] data) { this.name = name; bytes = data; }
        public byte[] bytes { get; private set; }
        public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is sent to the new instance, unlike Unity's CreateInstance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public static class Resources
    {
        static string root;
        static string Root
        {
            get { return root ?? (root = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources")); }
        }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object asset = Engine.LoadAsset(path);
            if (asset != null && (type == null || type.IsInstanceOfType(asset))) return asset;
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
            {
                string key = "text:" + path;
                if (Engine.assets.TryGetValue(key, out asset)) return asset;
                // A file the game wrote under Application.dataPath/Resources comes before the build's copy, as in the editor, where both are one folder.
                string file = new[] { Path.Combine(Application.dataPath, "Resources"), Root }.Select(r => Path.GetDirectoryName(Path.Combine(r, path))).Where(Directory.Exists)
                    .SelectMany(dir => Directory.GetFiles(dir, Path.GetFileName(path) + ".*")).Where(f => !f.EndsWith(".meta")).FirstOrDefault();
                if (file != null) return Engine.assets[key] = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                if (type == typeof(TextAsset)) return null;
            }
            // The art is missing: a blank placeholder of the kind asked for.
            if (type == null) type = path.Contains("Texture") || path.Contains("/Beard/") ? typeof(Texture2D) : path.StartsWith("Audio/") ? typeof(AudioClip) : typeof(GameObject);
            string placeholderKey = "blank:" + type.Name + ":" + path;
            if (Engine.assets.TryGetValue(placeholderKey, out asset)) return asset;
            if (type == typeof(GameObject) || type == typeof(Object))
                asset = Engine.BuildAsset(() => { var go = new GameObject(Path.GetFileName(path)); go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")); return go; });
            else if (typeof(Texture).IsAssignableFrom(type)) asset = new Texture2D(2, 2);
            else if (type == typeof(AudioClip)) asset = new AudioClip();
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Diffuse"));
            else return null;
            asset.name = Path.GetFileName(path);
            return Engine.assets[placeholderKey] = asset;
        }
        public static T LoadAssetAtPath<T>(string path) where T : Object { return null; }
        public static Object LoadAssetAtPath(string path, Type type) { return null; }
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        /// <summary>
        /// Warnings and errors print like plain messages and are not added to Engine.Errors. Unity
        /// keeps their severities apart.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogWarning(object message, Object context) { Log(message); }
        public static void LogError(object message) { Log(message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Engine.Exception(e); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}

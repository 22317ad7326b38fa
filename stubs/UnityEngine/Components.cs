// Stand-in for the Unity engine's built-in components. Rendering, audio, particles and physics hold
// their state and draw or play nothing; the Animator and the NavMeshAgent are small simulations that
// advance with game time (see Engine.Frame).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material material_;
        public bool enabled = true;
        public Material sharedMaterial;
        public Material[] sharedMaterials = new Material[0];
        public Material material
        {
            get { return material_ ?? (material_ = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Diffuse"))); }
            set { material_ = value; sharedMaterial = value; }
        }
        /// <summary>
        /// When shared materials are set, this returns that same array, so edits change the shared
        /// materials; Unity's materials getter gives a new array of per-renderer copies.
        /// </summary>
        public Material[] materials { get { return sharedMaterials.Length == 0 ? new[] { material } : sharedMaterials; } set { sharedMaterials = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
    }
    public class TrailRenderer : Renderer { public float time; }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
    public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

    public class ParticleSystem : Component
    {
        bool playing;
        public float playbackSpeed = 1f, startSize = 1f, startLifetime = 1f, time, duration = 1f;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; }
        public void Simulate(float t) { time += t; }
        public void Simulate(float t, bool withChildren) { time += t; }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        /// <summary>
        /// Unity's Camera.current is the camera now rendering and is null outside rendering; here
        /// it is always Camera.main.
        /// </summary>
        public static Camera current { get { return main; } }
        /// <summary>
        /// Unity returns only the first enabled camera tagged MainCamera, or null; this getter also
        /// falls back to the first enabled untagged camera on an active object.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    var c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.tag == "MainCamera") return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } set { } }
        /// <summary>
        /// The setter ignores its value here, while setting aspect in Unity overrides the ratio
        /// used for the projection.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }
        public int GetScreenWidth() { return Screen.width; }
        public int GetScreenHeight() { return Screen.height; }
        public void Render() { }

        // A plain projection: the view is orthoSize*2 high (or the frustum height at the depth for a perspective camera).
        float HalfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Max(z, 0.0001f); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z), w = h * aspect;
            return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * w, (v.y - 0.5f) * 2f * h, v.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p);
            float h = HalfHeight(l.z), w = h * aspect;
            return new Vector3(l.x / (2f * w) + 0.5f, l.y / (2f * h) + 0.5f, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(origin, (ScreenToWorldPoint(new Vector3(p.x, p.y, farClipPlane)) - origin).normalized);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Material material;
        /// <summary>
        /// Always a unit box at the object's position, whatever the collider's shape, size or
        /// center; Unity gives the world bounds of the actual collider.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
    public class BoxCollider : Collider { public Vector3 center = Vector3.zero, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center = Vector3.zero; public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public Vector3 center = Vector3.zero; public float radius = 0.5f, height = 2f; public int direction = 1; }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        public Vector3 velocity = Vector3.zero;
        public void AddTorque(Vector3 torque) { }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time, maxDistance = 500f;
        public bool loop, mute;
        public int priority = 128;
        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Time.time - startedAt < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f)); }
        }
        public void Play() { playing = true; startedAt = Time.time; }
        /// <summary>
        /// The delay is ignored and playback starts at once, while Unity waits that many samples
        /// first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { playing = true; startedAt = Time.time + delay; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause acts like Stop here and no playback position is kept, while Unity's Pause lets
        /// UnPause resume where it left off.
        /// </summary>
        public void Pause() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public int nameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name)
        {
            return state != null && (state == name || state.EndsWith("." + name) || name.EndsWith("." + state) || Animator.FullName(state) == name);
        }
    }

    // The animator controller is missing: a bool set to true, Play or CrossFade enters the state of that
    // name; the state's normalizedTime advances with game time over its clip's length, and the clip's
    // animation events (registered by the host from the game's AnimationEventsInfo) are sent meanwhile.
    public class Animator : Behaviour
    {
        public static readonly Dictionary<string, float> ClipLengths = new Dictionary<string, float>();
        public static readonly Dictionary<string, List<KeyValuePair<float, string>>> ClipEvents = new Dictionary<string, List<KeyValuePair<float, string>>>();
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float elapsed;
        public float speed = 1f;

        internal static string FullName(string state) { return state.Contains(".") ? state : "Base." + state; }
        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                names[h] = name;
                return h;
            }
        }

        static string ClipOf(string state) { return state.Substring(state.LastIndexOf('.') + 1); }
        float Length { get { float l; return state != null && (ClipLengths.TryGetValue(state, out l) || ClipLengths.TryGetValue(ClipOf(state), out l)) ? l : 1f; } }

        void Enter(string name, float normalizedTime)
        {
            state = name;
            elapsed = normalizedTime > 0f ? normalizedTime * Length : 0f;
        }

        internal void Tick(float dt)
        {
            if (state == null) return;
            float before = elapsed;
            elapsed += dt * speed;
            List<KeyValuePair<float, string>> events;
            if (!ClipEvents.TryGetValue(state, out events) && !ClipEvents.TryGetValue(ClipOf(state), out events)) return;
            string current = state;
            foreach (var e in events.ToArray())
                if (e.Key >= before && e.Key < elapsed && state == current)
                    gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo
            {
                state = state,
                nameHash = state == null ? 0 : StringToHash(FullName(state)),
                normalizedTime = state == null ? 0f : elapsed / Length,
                length = Length
            };
        }
        /// <summary>
        /// No transitions exist here: CrossFade switches state at once and ignores
        /// transitionDuration, so the next state is always empty and IsInTransition always false,
        /// unlike Unity during a blend.
        /// </summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layer) { return false; }
        public AnimationInfo[] GetCurrentAnimationClipState(int layer)
        {
            if (state == null) return new AnimationInfo[0];
            var clip = new AnimationClip();
            clip.name = state;
            clip.length = Length;
            return new[] { new AnimationInfo { clip = clip } };
        }

        public void Play(string name) { Enter(name, 0f); }
        public void Play(string name, int layer) { Enter(name, 0f); }
        public void Play(string name, int layer, float normalizedTime) { Enter(name, normalizedTime); }
        public void Play(int hash) { Play(hash, -1, 0f); }
        /// <summary>
        /// Only hashes already returned by StringToHash are known, because names records them
        /// there; any other hash is ignored, whereas Unity plays any state whose hash matches.
        /// </summary>
        public void Play(int hash, int layer, float normalizedTime = 0f) { string n; if (names.TryGetValue(hash, out n)) Enter(n, normalizedTime); }
        public void CrossFade(string name, float transitionDuration, int layer = -1, float normalizedTime = 0f) { Enter(name, normalizedTime); }
        public void CrossFade(int hash, float transitionDuration, int layer = -1, float normalizedTime = 0f) { Play(hash, layer, normalizedTime); }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value && state != name) Enter(name, 0f);
        }
        public void SetBool(int id, bool value) { string n; if (names.TryGetValue(id, out n)) SetBool(n, value); }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public bool GetBool(int id) { string n; return names.TryGetValue(id, out n) && GetBool(n); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetFloat(int id, float value) { string n; if (names.TryGetValue(id, out n)) parameters[n] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public float GetFloat(int id) { string n; return names.TryGetValue(id, out n) ? GetFloat(n) : 0f; }
    }


    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    // Walks straight to its destination at its speed (no obstacles), facing where it goes.
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasTarget, stopped;
        public float speed = 3.5f, stoppingDistance, radius = 0.5f, height = 2f;
        public bool updateRotation = true, updatePosition = true;
        public Vector3 velocity { get; set; }
        public Vector3 destination { get { return hasTarget ? target : transform.position; } set { SetDestination(value); } }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        public bool SetDestination(Vector3 p) { target = p; hasTarget = true; stopped = false; return true; }
        public void Stop() { stopped = true; velocity = Vector3.zero; }
        public void Stop(bool stopUpdates) { Stop(); }
        /// <summary>
        /// The path is always the straight two-corner line and the result always true, while Unity
        /// returns false when no path can be found.
        /// </summary>
        public bool CalculatePath(Vector3 p, NavMeshPath path) { path.corners = new[] { transform.position, p }; return true; }

        internal void Tick(float dt)
        {
            if (!hasTarget || stopped) { velocity = Vector3.zero; return; }
            Vector3 to = Flat(target) - Flat(transform.position);
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) { velocity = Vector3.zero; return; }
            float step = Mathf.Min(speed * dt, dist - stoppingDistance > 0f ? dist - stoppingDistance : dist);
            Vector3 dir = to / dist;
            velocity = dir * speed;
            if (updatePosition) transform.position = transform.position + dir * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}

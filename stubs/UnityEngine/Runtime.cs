// Stand-in for Unity's runtime services (time, input, prefs, resources, web, rendering, physics):
// only the members the game calls, driven by the host (Host.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1920 by 1080 here, while Unity reports the real size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    /// <summary>Touches as the host set them for this frame; the first touch also drives the mouse.</summary>
    public static class Input
    {
        internal static List<Touch> touchList = new List<Touch>();
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Vector3 mousePosition { get; internal set; }
        private static Touch? First { get { return touchList.Count > 0 ? touchList[0] : (Touch?)null; } }
        public static bool GetMouseButtonUp(int button) { return button == 0 && First?.phase == TouchPhase.Ended; }
    }

    /// <summary>Log lines go to standard error; errors are also kept in Host.errors.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            Host.errors.Add(Convert.ToString(message));
        }
    }

    public static class LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>Only Unity's built-in layers exist here; other names give -1.</summary>
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(builtIn, layerName); }
    }

    /// <summary>Kept in the file the host names (Host.prefsPath), written by Save and at quit.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        internal static Dictionary<string, string> strings = new Dictionary<string, string>();

        public static bool HasKey(string key) { return ints.ContainsKey(key) || strings.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { strings.Remove(key); ints[key] = value; }
        public static string GetString(string key) { string v; return strings.TryGetValue(key, out v) ? v : string.Empty; }
        public static void SetString(string key, string value) { ints.Remove(key); strings[key] = value; }

        public static void Save()
        {
            if (Host.prefsPath == null) return;
            File.WriteAllText(Host.prefsPath, JsonSerializer.Serialize(new Dictionary<string, object> { { "ints", ints }, { "strings", strings } }));
        }

        internal static void Load()
        {
            ints = new Dictionary<string, int>();
            strings = new Dictionary<string, string>();
            if (Host.prefsPath == null || !File.Exists(Host.prefsPath)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Host.prefsPath)))
            {
                foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject()) ints[p.Name] = p.Value.GetInt32();
                foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject()) strings[p.Name] = p.Value.GetString();
            }
        }
    }

    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        /// <summary>
        /// This is a plain field that stays English unless it is set, while Unity reports the
        /// language of the device.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>Prints the address: what a person would see open.</summary>
        public static void OpenURL(string url) { Host.Out.WriteLine("open url: " + url); }
        /// <summary>Happens at the end of the frame.</summary>
        public static void LoadLevel(string name) { Host.pendingScene = name; }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return Host.supportsImageEffects; } }
    }

    public class TextAsset : Object
    {
        private readonly string text;
        internal TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    /// <summary>Reads Resources/ beside the program: "path.txt" as TextAsset, "path.prefab" as a view, "path.wav" as AudioClip.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            string key = typeof(T).Name + ":" + path;
            if (!cache.TryGetValue(key, out asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (typeof(T).IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                    asset = ViewReader.Read(Path.GetFileName(path), File.ReadAllLines(file + ".prefab"));
                else if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
                    asset = new TextAsset(File.ReadAllText(file + ".txt"));
                else if (typeof(T) == typeof(AudioClip) && File.Exists(file + ".wav"))
                    asset = new AudioClip { name = Path.GetFileName(path) };
                cache[key] = asset;
            }
            return asset as T;
        }
    }

    /// <summary>A real HTTP GET.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        internal readonly Task task;
        private byte[] data = new byte[0];
        private string failure;

        public WWW(string url) { task = Get(url); }

        private async Task Get(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.Message; }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public Texture2D texture { get { return Texture2D.FromImage(data); } }
        /// <summary>
        /// Dispose does nothing here, while Unity's Dispose stops the download and frees the
        /// request.
        /// </summary>
        public void Dispose() { }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads a PNG's size from its header; anything else is Unity's 8x8 error texture.</summary>
        internal static Texture2D FromImage(byte[] png)
        {
            if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G') return new Texture2D(8, 8);
            Func<int, int> be = i => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3];
            return new Texture2D(be(16), be(20));
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create a sprite: the rect does not fit in the texture.");
                return null;
            }
            return new Sprite { rect = rect };
        }
    }

    public class Shader : Object
    {
        internal Shader() { }
        /// <summary>No shaders ship here: every name is found, and every shader is supported.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The shader is ignored and never kept, while Unity builds the material from it.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source) { mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material((Shader)null);
        private Material instance;
        /// <summary>The renderer's own copy, made on first use.</summary>
        public Material material { get { if (instance == null) instance = new Material(sharedMaterial); return instance; } }
        internal override void OnCloned() { instance = null; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>The clips played (heard at AudioListener.volume), for the host to read.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    /// <summary>A perspective camera looking along +z, field of view 60 degrees, on the host's screen.</summary>
    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                return Host.sceneObjects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        private float HalfHeight { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            // The camera's rotation is ignored, and the direction keeps z at 1 instead of being
            // normalized as in Unity. ScreenToWorldPoint relies on that, since GetPoint(p.z) then
            // lands p.z ahead along z. For example, the screen centre (960, 540) gives direction
            // (0, 0, 1).
            Vector3 dir = new Vector3((p.x / Screen.width * 2 - 1) * HalfHeight * Aspect, (p.y / Screen.height * 2 - 1) * HalfHeight, 1);
            return new Ray(transform.position, dir);
        }

        /// <summary>p.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ScreenPointToRay(p).GetPoint(p.z); }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3((d.x / (d.z * HalfHeight * Aspect) + 1) / 2 * Screen.width, (d.y / (d.z * HalfHeight) + 1) / 2 * Screen.height, d.z);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public class Collider : Component { }

    /// <summary>An axis-aligned box around its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>The nearest active box the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            // Only BoxColliders are hit, as boxes aligned to the world axes with no scale or
            // rotation. A ray that starts inside a box hits it at distance 0, while Unity ignores
            // a collider the ray starts in.
            foreach (GameObject go in Host.sceneObjects.Where(g => g.activeInHierarchy))
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null) continue;
                Vector3 c = go.transform.position;
                float near = 0, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { c.x - box.size.x / 2, c.y - box.size.y / 2, c.z - box.size.z / 2 };
                float[] hi = { c.x + box.size.x / 2, c.y + box.size.y / 2, c.z + box.size.z / 2 };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0) { if (o[i] < lo[i] || o[i] > hi[i]) near = float.MaxValue; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = ray.GetPoint(near), collider = box };
                }
            }
            return best < float.MaxValue;
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>Where the camera's ray through the screen point meets the rectangle's plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Ray ray = cam == null ? new Ray(screenPoint, new Vector3(0, 0, 1)) : cam.ScreenPointToRay(screenPoint);
            // The rectangle's plane is taken as z equal to its position's z, ignoring its
            // rotation, which Unity would use to tilt the plane.
            float t = (rect.position.z - ray.origin.z) / ray.direction.z;
            if (float.IsNaN(t) || float.IsInfinity(t)) return false;
            worldPoint = ray.GetPoint(t);
            return true;
        }
    }
}

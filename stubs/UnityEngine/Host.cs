// The host's part of the engine stand-in (not Unity API): loads scenes through the builder the host
// gives, steps frames, feeds touches, presses buttons by path, prints the active hierarchy, reads views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Where what a person would see or get is printed.</summary>
        public static TextWriter Out = Console.Out;
        public static string prefsPath;
        public static bool supportsImageEffects = true;
        /// <summary>Makes the named scene's objects; its index in sceneNames is the level number.</summary>
        public static Action<string> sceneBuilder;
        public static string[] sceneNames = new string[0];
        /// <summary>Errors logged, and exceptions thrown by the game's messages.</summary>
        public static readonly List<string> errors = new List<string>();

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;
        private static readonly SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>A new run: no objects, prefs read from prefsPath, clocks and input at zero.</summary>
        public static void Reset(string prefs)
        {
            foreach (GameObject go in sceneObjects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            sceneObjects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            fingers.Clear();
            Input.touchList.Clear();
            errors.Clear();
            pendingScene = null;
            prefsPath = prefs;
            PlayerPrefs.Load();
            Social.Reset();
            Time.timeScale = 1;
            Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
            AudioListener.volume = 1;
        }

        /// <summary>Builds the first scene: as in Unity it gets no OnLevelWasLoaded.</summary>
        public static void LoadScene(string name) { Load(name, false); }

        private static void Load(string name, bool message)
        {
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) go.DestroyNow();
            FlushDestroyed();
            sceneBuilder(name);
            if (message) ForEachBehaviour(mb => mb.awoken, mb => Send(mb, "OnLevelWasLoaded", Array.IndexOf(sceneNames, name)));
        }

        /// <summary>One frame: Start for new behaviours, Update, coroutines, then destroys and a pending scene load.</summary>
        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.realtimeSinceStartup += dt;
            Input.touchList = fingers.Values.ToList();
            if (Input.touchCount > 0) Input.mousePosition = Input.touchList[0].position;

            List<MonoBehaviour> live = Behaviours(mb => mb.enabled);
            foreach (MonoBehaviour mb in live) if (!mb.started) { mb.started = true; Send(mb, "Start"); }
            // Only Update is sent each frame. Unity would also send FixedUpdate and LateUpdate,
            // which no behaviour receives here.
            foreach (MonoBehaviour mb in live) if (Alive(mb) && mb.enabled) Send(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!Alive(co.owner)) co.done = true;
                else if (Ready(co.waitFor)) Resume(co);
            }
            coroutines.RemoveAll(co => co.done);
            FlushDestroyed();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name, true);
            }

            foreach (Touch t in fingers.Values.ToArray())
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) fingers.Remove(t.fingerId);
                else fingers[t.fingerId] = new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary };
            }
        }

        /// <summary>Sets a finger for the next frame.</summary>
        public static void Touch(int finger, TouchPhase phase, Vector2 position)
        {
            fingers[finger] = new Touch { fingerId = finger, position = position, phase = phase };
        }

        /// <summary>Presses the Button, or flips the Toggle, of the first active object whose path ends with path.</summary>
        public static bool Click(string path)
        {
            foreach (GameObject go in ActiveTree())
            {
                if (!(Path(go) == path || Path(go).EndsWith("/" + path))) continue;
                Button button = go.GetComponent<Button>();
                Toggle toggle = go.GetComponent<Toggle>();
                if (button != null && button.enabled) { button.onClick.Invoke(); return true; }
                if (toggle != null && toggle.enabled) { toggle.isOn = !toggle.isOn; return true; }
            }
            return false;
        }

        /// <summary>The first active object with this name.</summary>
        public static GameObject Find(string name) { return ActiveTree().FirstOrDefault(go => go.name == name); }

        /// <summary>The active hierarchy (or the subtree of the named object) with texts, buttons and toggles.</summary>
        public static string Dump(string name = null)
        {
            StringBuilder sb = new StringBuilder();
            IEnumerable<GameObject> roots = name == null ? sceneObjects.Where(go => go.transform.parent == null) : new[] { Find(name) };
            foreach (GameObject go in roots.Where(g => g != null)) Dump(go, 0, sb);
            return sb.ToString();
        }

        private static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf || go.hideFlags != HideFlags.None) return;
            sb.Append(' ', depth * 2).Append(go.name);
            Text text = go.GetComponent<Text>();
            Toggle toggle = go.GetComponent<Toggle>();
            Image image = go.GetComponent<Image>();
            if (text != null) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            if (go.GetComponent<Button>() != null) sb.Append(" [button]");
            if (toggle != null) sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
            if (image != null && image.sprite != null) sb.Append(" [image " + image.sprite.rect.width + "x" + image.sprite.rect.height + "]");
            if (go.transform.parent == null && go.GetComponent<Canvas>() == null) sb.Append(" at " + go.transform.position);
            sb.AppendLine();
            foreach (Transform child in go.transform.children) Dump(child.gameObject, depth + 1, sb);
        }

        /// <summary>OnApplicationQuit to every behaviour, then the prefs are written.</summary>
        public static void Quit()
        {
            ForEachBehaviour(mb => mb.awoken, mb => Send(mb, "OnApplicationQuit"));
            PlayerPrefs.Save();
        }

        private static IEnumerable<GameObject> ActiveTree()
        {
            return sceneObjects.Where(go => !go.destroyed && go.activeInHierarchy && go.hideFlags == HideFlags.None).ToList();
        }

        private static string Path(GameObject go)
        {
            return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
        }

        private static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

        private static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> filter)
        {
            return sceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(mb => !mb.destroyed && filter(mb)).ToList();
        }

        private static void ForEachBehaviour(Func<MonoBehaviour, bool> filter, Action<MonoBehaviour> act)
        {
            foreach (MonoBehaviour mb in Behaviours(filter)) if (!mb.destroyed) act(mb);
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) o.DestroyNow();
            }
        }

        /// <summary>Calls a message by name, if the behaviour has it; an exception is logged as an error.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method;
            string key = mb.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>The game's coroutines wait only on a WWW (or a frame).</summary>
        private static bool Ready(object wait)
        {
            WWW www = wait as WWW;
            // The frame blocks for up to 15 seconds until the download ends, so a waiting
            // coroutine resumes in the frame that checks it. Unity never blocks, and resumes it on
            // a later frame once the download is done.
            if (www != null) { www.task.Wait(TimeSpan.FromSeconds(15)); return www.isDone; }
            return true;
        }

        internal static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); co.done = true; return; }
            if (more) co.waitFor = co.routine.Current;
            else co.done = true;
        }
    }

    /// <summary>
    /// Reads a view: one object a line, two spaces of indent a child level, "Name: Component, ..."
    /// then optional pos=x,y,z rot=x,y,z size=x,y,z tag=T active=false.
    /// </summary>
    internal static class ViewReader
    {
        private static readonly Regex line = new Regex(@"^(?<name>[^:=]+?)(?::(?<comps>[^=]*?))?(?<props>(\s+\w+=\S+)*)\s*$");

        internal static GameObject Read(string name, string[] lines)
        {
            List<GameObject> stack = new List<GameObject>();
            foreach (string raw in lines.Where(l => l.Trim().Length > 0))
            {
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                Match m = line.Match(raw.Trim());
                string[] comps = m.Groups["comps"].Value.Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToArray();
                Type[] types = comps.Select(c => typeof(GameObject).Assembly.GetTypes().First(t => t.Name == c)).ToArray();
                bool rect = types.Any(t => t.Namespace == "UnityEngine.UI" || t == typeof(Canvas));
                GameObject go = new GameObject(m.Groups["name"].Value.Trim(), false, rect);
                foreach (Type t in types) go.AddComponent(t);
                foreach (string prop in m.Groups["props"].Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = prop.Split('=');
                    float[] v = kv[0] == "tag" || kv[0] == "active" ? null : kv[1].Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                    switch (kv[0])
                    {
                        case "pos": go.transform.localPosition = new Vector3(v[0], v[1], v[2]); break;
                        case "rot": go.transform.localRotation = Quaternion.Euler(new Vector3(v[0], v[1], v[2])); break;
                        case "size": go.GetComponent<BoxCollider>().size = new Vector3(v[0], v[1], v[2]); break;
                        case "tag": go.tag = kv[1]; break;
                        case "active": go.SetActive(kv[1] != "false"); break;
                    }
                }
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0) go.transform.Attach(stack[depth - 1].transform);
                stack.Add(go);
            }
            stack[0].name = name;
            return stack[0];
        }
    }
}

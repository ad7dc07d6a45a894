// Stand-in for the Unity player's side: the one class a host (example/, tests/) uses to register scenes and resources, load a scene, run frames and keep PlayerPrefs in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static Scene Loaded, building;
        internal static int frameCount;
        static AsyncOperation loading;
        static string loadingName;

        internal class Invocation { public MonoBehaviour target; public string method; public float due; public int frame; }

        // New objects go to the scene being built, else to the loaded one.
        internal static Scene Target { get { return building ?? Loaded; } }
        public static string SceneName { get { return Loaded?.name; } }
        public static IEnumerable<GameObject> Roots { get { return Loaded == null ? new GameObject[0] : Loaded.roots.ToArray(); } }
        internal static GameObject[] SceneObjects() { return Loaded == null ? new GameObject[0] : Loaded.objects.ToArray(); }
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        public static void Reset()
        {
            Unload();
            scenes.Clear();
            resources.Clear();
            behaviours.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            PlayerPrefs.values.Clear();
            loading = null;
            frameCount = 0;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Screen.SetResolution(1280, 720, true);
            Social.localUser = new Social.LocalUser();
        }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.scene?.roots.Remove(go);
                go.transform.SetScene(null);
            }
            resources[path] = asset;
        }

        public static void LoadScene(string name)
        {
            Unload();
            var scene = new Scene { name = name };
            building = scene;
            try { scenes[name](); }
            finally { building = null; }
            Loaded = scene;
            foreach (GameObject go in scene.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Enable(b);
            foreach (MonoBehaviour b in behaviours.ToArray()) StartIfDue(b);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            loadingName = name;
            return loading = new AsyncOperation();
        }

        /// <summary>
        /// Unity also sends FixedUpdate and OnGUI and steps physics each frame; this frame does
        /// none of that.
        /// </summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray()) StartIfDue(b);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && b.started) Send(b, "Update");
            foreach (MonoBehaviour b in behaviours.ToArray())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (Live(b) && c.Ready) c.Step(b);
            foreach (Invocation i in invokes.ToArray())
                if (i.frame < frameCount && Time.time >= i.due)
                {
                    invokes.Remove(i);
                    if (!i.target.destroyed) Send(i.target, i.method);
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && b.started) Send(b, "LateUpdate");

            // Destroy takes effect at the frame's end.
            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject go)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    else go.scene?.roots.Remove(go);
                    Kill(go);
                }
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);

            // An async load rises to 0.9 over the frames, then swaps the scenes.
            if (loading != null)
            {
                if (loading.progress < 0.9f)
                    loading.progress = Math.Min(0.9f, loading.progress + 0.45f);
                else
                {
                    AsyncOperation op = loading;
                    loading = null;
                    LoadScene(loadingName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        static void Unload()
        {
            if (Loaded == null) return;
            foreach (GameObject go in Loaded.objects.ToArray()) Kill(go);
            behaviours.RemoveAll(b => b.destroyed);
            Loaded = null;
        }

        /// <summary>
        /// Unity sends OnDisable and OnDestroy to the behaviours of a destroyed object; here
        /// nothing is sent, and the object, its components and its children are only flagged and
        /// dropped from the scene.
        /// </summary>
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            go.scene?.objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) Kill(child.gameObject);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.isEnabled && b.gameObject.scene == Loaded; }

        static void StartIfDue(MonoBehaviour b)
        {
            if (!Live(b) || b.started) return;
            b.started = true;
            Send(b, "Start");
        }

        // Awake once, the first time the behaviour is active in a loaded scene; OnEnable on every activation.
        internal static void Enable(MonoBehaviour b)
        {
            if (b.isEnabled || b.gameObject.scene != Loaded || Loaded == null) return;
            b.isEnabled = true;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.isEnabled) return;
            b.isEnabled = false;
            b.coroutines.Clear();
            Send(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool on)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (on) Enable(b); else Disable(b);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, on);
        }

        internal static void Send(MonoBehaviour b, string method)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, method)] = m;
            }
            // The return value is discarded, so a Start that returns IEnumerator never runs its
            // body here, while Unity runs such a Start as a coroutine.
            try { m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        public static void LoadPrefs(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                int at = line.IndexOf('=');
                if (at > 0) PlayerPrefs.values[line.Substring(0, at)] = line.Substring(at + 1);
            }
        }

        public static void SavePrefs(string file)
        {
            File.WriteAllLines(file, PlayerPrefs.values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value));
        }

        // Nobody is signed in unless a test signs in here.
        public static void SignIn(string id, string userName)
        {
            Social.localUser = new Social.LocalUser { authenticated = true, id = id, userName = userName };
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, time, input, the screen,
// logging, PlayerPrefs and the attributes that the scripts carry. Engine is this stand-in's own
// entry for the start (host/) and the tests: it registers and loads scenes, makes prefabs, presses
// keys and runs frames; Unity does that part itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int Seed = 1;
        public const float FrameTime = 1f / 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static readonly List<Object> _doomed = new List<Object>();
        static readonly List<string> _sceneNames = new List<string>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        static string _pending;

        internal static int loadedLevel;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static bool anyKeyDown;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;
        public static int frameCount;
        public static string loadedLevelName { get { return _sceneNames.Count > 0 ? _sceneNames[loadedLevel] : null; } }

        /// <summary>Scenes get their build index in the order they are registered.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!_scenes.ContainsKey(name)) _sceneNames.Add(name);
            _scenes[name] = build;
        }

        internal static int SceneIndex(string name) { return _sceneNames.IndexOf(name); }
        internal static void Request(string name) { _pending = name; }
        internal static string SceneName(int index) { return _sceneNames[index]; }

        /// <summary>A new object that is not in the scene: never found, updated or hit.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        /// <summary>Everything goes, prefabs too, and time, input and randomness start anew.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Remove(go);
            objects.Clear();
            _doomed.Clear();
            _touching.Clear();
            _pending = null;
            quit = false;
            frameCount = 0;
            Time.timeScale = 1;
            // The fixed seed makes every run after Reset draw the same numbers. Unity seeds its
            // generator differently on each run.
            Random.generator = new System.Random(Seed);
        }

        /// <summary>
        /// Destroys the scene's objects, builds the scene of that name, and runs Awake on its
        /// objects, then Start, as Unity does before the scene's first Update.
        /// </summary>
        public static void Load(string name)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.isPrefab) Remove(go);
            _touching.Clear();
            loadedLevel = _sceneNames.IndexOf(name);
            loading = true;
            try { _scenes[name](); }
            finally { loading = false; }
            Debug.Log("[scene] " + name);
            foreach (GameObject go in ActiveObjects()) foreach (Component c in go.components.ToArray()) WakeUp(c);
            StartAll();
        }

        /// <summary>Holds the key through the next frame, which sees it go down.</summary>
        public static void Press(KeyCode key) { _pressed.Add(key); }

        /// <summary>
        /// One frame: Awake and Start where due, then the input (a tap, a message from a plug-in),
        /// Update, animation, triggers, OnGUI, image effects; then destroyed objects go and a
        /// requested scene loads.
        /// </summary>
        public static void Frame(Action input = null)
        {
            held.Clear();
            held.UnionWith(_pressed);
            anyKeyDown = _pressed.Count > 0;
            _pressed.Clear();

            StartAll();
            if (input != null) input();
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.enabled && b.alive && b.gameObject.activeInHierarchy) Send(b, "Update", null);
            foreach (Object a in Object.FindObjectsOfType(typeof(Animation))) ((Animation)a).Advance(Time.deltaTime);
            // Triggers are checked once per frame, after Update has moved things. Unity runs them
            // in its physics step, before Update.
            Triggers();
            GUI.drawn.Clear();
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.enabled && b.alive) Send(b, "OnGUI", null);
            RenderImages();

            foreach (Object o in _doomed.ToArray()) Remove(o);
            _doomed.Clear();
            frameCount++;
            if (_pending != null)
            {
                string name = _pending;
                _pending = null;
                Load(name);
            }
        }

        /// <summary>Awake where an object was inactive until now, and Start where it is due.</summary>
        static void StartAll()
        {
            for (bool again = true; again; )
            {
                again = false;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (!b.awoken) Awake(b);
                    if (!b.started && b.enabled && b.alive) { b.started = true; again = true; Send(b, "Start", null); }
                }
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (go.inScene && go.activeInHierarchy) yield return go;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.components) if (c is MonoBehaviour && c.alive) list.Add((MonoBehaviour)c);
            return list;
        }

        static void WakeUp(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null && !b.awoken && b.alive) Awake(b);
        }

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake", null);
        }

        /// <summary>Calls the script's own method of that name, private ones included; false if it has none.</summary>
        internal static bool Send(MonoBehaviour b, string message, object arg)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null) return false;
            Invoke(b, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
            return true;
        }

        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.Log("[error] " + b.GetType().Name + "." + m.Name + ": " + e.InnerException); }
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name) { found = m; break; }
            return _methods[key] = found;
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (ReferenceEquals(obj, null) || obj is Transform) return;
            if (immediate) Remove(obj);
            else if (!_doomed.Contains(obj)) _doomed.Add(obj);
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
                foreach (Component c in go.components.ToArray()) Remove(c);
                go.transform.setParent(null);
                objects.Remove(go);
            }
            var b = obj as MonoBehaviour;
            if (b != null && b.awoken)
            {
                if (b.enabled) Send(b, "OnDisable", null);
                Send(b, "OnDestroy", null);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// A copy of the object, or of the component's object, with its children, components and
        /// field values; fields that point inside the original point inside the copy. Returns the
        /// copy of what it was given, in the scene, awake.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            if (!loading)
                foreach (Object o in map.Values)
                    if (o is Component && ((Component)o).gameObject.activeInHierarchy) WakeUp((Component)o);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.setParent(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every field of the script and its bases down to Object is copied unless it
                    // is NonSerialized or readonly, private ones included. Unity's Instantiate
                    // copies only serialized fields (public ones, or those marked SerializeField).
                    // A field holding a class that is not a Unity Object, a string or an array,
                    // such as a List<int>, is not copied here: it keeps what the new instance's
                    // constructor set, where Unity would copy the list.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    Type ft = f.FieldType;
                    if (value is Object) f.SetValue(to, Mapped((Object)value, map));
                    else if (value is Array)
                    {
                        var array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array.GetValue(i) is Object) array.SetValue(Mapped((Object)array.GetValue(i), map), i);
                        f.SetValue(to, array);
                    }
                    else if (ft.IsValueType || ft == typeof(string) || value == null && typeof(Object).IsAssignableFrom(ft)) f.SetValue(to, value);
                }
        }

        static Object Mapped(Object value, Dictionary<Object, Object> map)
        {
            Object copy;
            return map.TryGetValue(value, out copy) ? copy : value;
        }

        /// <summary>
        /// Two enabled BoxColliders on active objects, one of them with a Rigidbody, whose world
        /// boxes come to overlap: OnTriggerEnter(the other) on each side, once per meeting.
        /// </summary>
        static void Triggers()
        {
            var boxes = new List<(BoxCollider collider, Vector3 min, Vector3 max, Rigidbody body)>();
            foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                var c = (BoxCollider)o;
                if (!c.enabled || _doomed.Contains(c.gameObject)) continue;
                Transform t = c.transform;
                Vector3 centre = t.TransformPoint(c.center), half = Vector3.Scale(t.lossyScale, c.size) * 0.5f;
                Quaternion r = t.rotation;
                Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
                // The rotated box's corners are folded into a box along the world axes. A rotated
                // collider can therefore count as touching where Unity's exact test would not; for
                // an unrotated box the two agree.
                var extent = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                         Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                         Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                Rigidbody body = null;
                for (Transform p = t; body == null && p != null; p = p.parent) body = p.GetComponent<Rigidbody>();
                boxes.Add((c, centre - extent, centre + extent, body));
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                if (boxes[i].body == null) continue;
                for (int j = 0; j < boxes.Count; j++)
                {
                    var a = boxes[i]; var b = boxes[j];
                    // Two colliders under the same Rigidbody never meet. Where both have bodies,
                    // each pair is tested once, from the lower index.
                    if (a.body == b.body || b.body != null && j < i) continue;
                    if (a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y || a.min.z >= b.max.z || b.min.z >= a.max.z) continue;
                    var pair = (a.collider as Collider, b.collider as Collider);
                    now.Add(pair);
                    // A pair that was already touching sends nothing. Unlike Unity, no
                    // OnTriggerStay is sent while they stay together and no OnTriggerExit when
                    // they part; parting only drops the pair from _touching, so a later overlap
                    // counts as a new meeting.
                    if (_touching.Contains(pair)) continue;
                    a.collider.gameObject.SendMessage("OnTriggerEnter", b.collider, SendMessageOptions.DontRequireReceiver);
                    b.collider.gameObject.SendMessage("OnTriggerEnter", a.collider, SendMessageOptions.DontRequireReceiver);
                }
            }
            _touching.Clear();
            _touching.UnionWith(now);
        }

        /// <summary>Each enabled camera's image goes through the image effects on it, in order.</summary>
        static void RenderImages()
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
            {
                var camera = (Camera)o;
                if (!camera.enabled) continue;
                var image = new RenderTexture(Screen.width, Screen.height, 24);
                foreach (Component c in camera.gameObject.components.ToArray())
                {
                    var b = c as MonoBehaviour;
                    MethodInfo m = b == null ? null : Method(b.GetType(), "OnRenderImage");
                    if (m == null || !b.started || !b.enabled || !b.alive) continue;
                    var target = new RenderTexture(Screen.width, Screen.height, 24);
                    Invoke(b, m, new object[] { image, target });
                    image = target;
                }
            }
        }
    }

    public enum KeyCode { Return = 13, Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }

    public static class Application
    {
        /// <summary>From the environment variable UNITY_PLATFORM (Android, LinuxPlayer); LinuxPlayer when unset.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out p) ? p : RuntimePlatform.LinuxPlayer;
            }
        }

        public static int loadedLevel { get { return Engine.loadedLevel; } }

        /// <summary>The scene loads at the end of this frame.</summary>
        public static void LoadLevel(string name)
        {
            if (Engine.SceneIndex(name) < 0) Debug.Log("[error] Level '" + name + "' is not in the build");
            else Engine.Request(name);
        }

        public static void LoadLevel(int index) { Engine.Request(Engine.SceneName(index)); }

        public static void Quit()
        {
            Debug.Log("[app] quit");
            Engine.quit = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime does not measure real time, unlike Unity's. At timeScale 1 each frame is 1/60
        /// s, so 60 calls to Frame are one game second.
        /// </summary>
        public static float timeScale = 1;

        /// <summary>A fixed step of 1/60 s, scaled by timeScale.</summary>
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
    }

    public static class Input
    {
        /// <summary>
        /// A key counts as held only during the one frame after Engine.Press. In Unity, GetKey
        /// stays true until the key is released.
        /// </summary>
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }

        public static bool anyKeyDown { get { return Engine.anyKeyDown; } }
    }

    /// <summary>A phone held upright.</summary>
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 480 by 800, where Unity reports the real display's size.
        /// </summary>
        public static int width { get { return 480; } }
        public static int height { get { return 800; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Kept in a file, PLAYERPREFS_FILE in the environment or playerprefs.txt beside the program;
    /// Save writes it, and the values are read back from it on the next start.
    /// </summary>
    public static class PlayerPrefs
    {
        static string _path;
        static Dictionary<string, int> _values;

        static Dictionary<string, int> values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
                if (path != _path)
                {
                    _path = path;
                    _values = new Dictionary<string, int>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] kv = line.Split('=');
                            _values[kv[0]] = int.Parse(kv[1]);
                        }
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// SetInt changes only the values in memory. Unless Save is called, they are lost when the
        /// program ends, whereas Unity also writes PlayerPrefs when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(_path, lines);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

// Stand-in for the Unity player loop. Not part of Unity's API: the host program (example/) and the
// tests drive the game through this class. It registers scenes, builds and loads them, runs frames
// (Start, FixedUpdate and physics, mouse events, Update, coroutines, LateUpdate, OnGUI, deferred
// Destroy, scene loads), sends messages by name through reflection and records what was drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One item of the recorded screen: a texture or a text at a GUI rect.</summary>
    public class Drawing
    {
        public Rect rect;
        public Texture texture;
        public string text;
        public string kind;
        public override string ToString() { return kind + " " + (text ?? (texture ? texture.name : "(none)")) + " at " + rect; }
    }

    public static class Engine
    {
        internal const float FixedStep = 0.02f;
        /// <summary>Where everything printed goes: logs, sounds, scene loads, caught exceptions.</summary>
        public static Action<string> Print = Console.WriteLine;
        /// <summary>Exceptions thrown by scripts and caught, as Unity's console counts them.</summary>
        public static int Exceptions { get; private set; }
        /// <summary>What the last frame drew: GUI calls and GUITextures (their rects counted from the bottom).</summary>
        public static List<Drawing> Screen { get; private set; } = new List<Drawing>();

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static List<Component> pendingAwake;
        static string pendingLoad;
        static Collider pressed;
        internal static List<Drawing> drawing = new List<Drawing>();
        internal static float time, fixedTime, frameDelta, levelStart, unscaledTime;
        internal static bool inFixed;
        internal static int frame;
        internal static int loadedLevel = -1;

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.isAsset); }
        internal static IEnumerable<T> All<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed && !c.gameObject.isAsset).ToArray();
        }

        // ---------------- host API ----------------

        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
        /// <summary>The live scene objects, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return Live().ToArray(); } }

        /// <summary>Marks a tree built by a scene as an asset: out of the scene, sent no messages.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>()) t.gameObject.isAsset = true;
            return root;
        }

        /// <summary>Unloads everything but what DontDestroyOnLoad kept, then builds the scene.</summary>
        public static void LoadScene(string nameOrIndex)
        {
            int index = int.TryParse(nameOrIndex, out int i) ? i : scenes.FindIndex(s => s.name == nameOrIndex);
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Level '" + nameOrIndex + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            DestroyNow(objects.Where(g => g.transform.parent == null && !g.keep && !g.isAsset).ToList());
            loadedLevel = index;
            levelStart = time;
            Print("[scene] " + scenes[index].name);
            pendingAwake = new List<Component>();
            try { scenes[index].build(); }
            finally
            {
                List<Component> awake = pendingAwake;
                pendingAwake = null;
                foreach (Component c in awake.Where(c => !c.gameObject.isAsset)) Awake(c);
            }
        }

        /// <summary>Clears every object, kept ones too, and the clocks: a fresh start of the player.</summary>
        public static void Reset()
        {
            DestroyNow(objects.Where(g => g.transform.parent == null).ToList());
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            pendingLoad = null;
            Screen = new List<Drawing>();
            time = fixedTime = unscaledTime = levelStart = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Physics.Reset();
            Input.Reset();
            Exceptions = 0;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame(1 / 60f);
        }

        public static void Frame(float dt)
        {
            frame++;
            RunStarts();
            frameDelta = dt * Time.timeScale;
            time += frameDelta;
            unscaledTime += dt;
            while (fixedTime + FixedStep <= time + 1e-5f)
            {
                fixedTime += FixedStep;
                inFixed = true;
                Broadcast("FixedUpdate");
                Physics.Step(FixedStep);
                inFixed = false;
                RunStarts();
            }
            Mouse();
            Broadcast("Update");
            StepCoroutines();
            Broadcast("LateUpdate");
            foreach (Animation a in All<Animation>()) a.Tick(frameDelta);
            drawing = new List<Drawing>();
            // OnGUI runs exactly once per frame in this stub. Unity calls it at least twice a
            // frame, once for Layout and once for Repaint, and again for each input event.
            Broadcast("OnGUI");
            foreach (GUITexture g in All<GUITexture>().Where(g => g.enabled && g.texture))
                drawing.Add(new Drawing { kind = "guitexture", texture = g.texture, rect = g.ScreenRect });
            Screen = drawing;
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                DestroyNow(batch);
            }
            if (pendingLoad != null)
            {
                string load = pendingLoad;
                pendingLoad = null;
                LoadScene(load);
            }
            Input.EndFrame();
        }

        /// <summary>Sends a message to every script on the object, as SendMessage or an animation event does.</summary>
        public static void SendMessage(GameObject go, string method) { Send(go, method); }

        /// <summary>Calls the object's gizmo methods and returns what they drew.</summary>
        public static List<string> DrawGizmos(GameObject go)
        {
            Gizmos.drawn = new List<string>();
            Send(go, "OnDrawGizmos");
            Send(go, "OnDrawGizmosSelected");
            return Gizmos.drawn;
        }

        // ---------------- objects ----------------

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Added(Component c)
        {
            components.Add(c);
            if (pendingAwake != null) pendingAwake.Add(c);
            else if (!c.gameObject.isAsset) Awake(c);
        }

        /// <summary>An object comes alive: its animation plays by itself, its scripts wake.</summary>
        static void Awake(Component c)
        {
            if (c is Animation a && a.playAutomatically && a.clip) a.Play(a.clip.name);
            if (!(c is MonoBehaviour m) || m.awoken || m.destroyed) return;
            m.awoken = true;
            Call(m, "Awake");
        }

        internal static void Destroy(Object o)
        {
            if (o && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        /// <summary>OnDestroy goes to every script first, while all are alive, then all are marked gone.</summary>
        static void DestroyNow(IEnumerable<Object> targets)
        {
            List<Component> dying = new List<Component>();
            List<GameObject> dyingObjects = new List<GameObject>();
            foreach (Object o in targets.Where(o => o))
            {
                if (o is GameObject go)
                {
                    foreach (Transform t in go.GetComponentsInChildren<Transform>())
                    {
                        dyingObjects.Add(t.gameObject);
                        dying.AddRange(t.gameObject.components);
                    }
                }
                else if (o is Component c && !(c is Transform)) dying.Add(c);
            }
            foreach (MonoBehaviour m in dying.OfType<MonoBehaviour>().Where(m => m.awoken).Reverse()) Call(m, "OnDestroy");
            foreach (Component c in dying)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            foreach (GameObject go in dyingObjects)
            {
                go.destroyed = true;
                Transform p = go.transform.parent;
                if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
            }
            components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        internal static void LoadLevel(string nameOrIndex) { pendingLoad = nameOrIndex; }
        internal static string LevelName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].name : ""; }

        /// <summary>Instantiate: copies the tree, its components and their fields, maps references into the copy, then wakes it.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(source.transform, null, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map);
                to.Cloned();
            }
            foreach ((Component from, Component to) in pairs) Added(to);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(Transform from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(from.name) { tag = from.gameObject.tag, layer = from.gameObject.layer };
            Transform t = go.transform;
            map[from.gameObject] = go;
            map[from] = t;
            t.localPosition = from.localPosition;
            t.localRotation = from.localRotation;
            t.localScale = from.localScale;
            if (parent) t.Adopt(parent);
            foreach (Component c in from.gameObject.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(made);
                map[c] = made;
                pairs.Add((c, made));
            }
            foreach (Transform child in from.children.Where(c => !c.destroyed)) CopyTree(child, t, map, pairs);
            return go;
        }

        /// <summary>Engine components keep all their data; scripts keep their public fields, as Unity serializes them.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // For a script, every public field is copied and every non-public one is
                    // skipped, whatever [SerializeField] or [NonSerialized] says. A List or a
                    // plain class instance is shared with the original rather than copied. Unity's
                    // Instantiate copies what its serializer keeps, so private [SerializeField]
                    // fields come along, [NonSerialized] ones start at their defaults, and
                    // serializable lists and classes become new copies.
                    if (engine || f.IsPublic) f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
            if (from is MonoBehaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a && !(value is string))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        // ---------------- messages ----------------

        internal static MethodInfo FindMessage(Type type, string name, int args)
        {
            if (messages.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return messages[(type, name, args)] = found;
        }

        /// <summary>Calls a message if the script has it; an exception is logged and counted, and play goes on.</summary>
        internal static void Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = FindMessage(target.GetType(), name, 0); args = new object[0]; }
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Caught(target.GetType().Name + "." + name, e.InnerException); }
        }

        internal static void Caught(string where, Exception e)
        {
            Exceptions++;
            Print("[exception] " + where + ": " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        /// <summary>To every script on the object, enabled or not, as Unity sends physics and mouse messages.</summary>
        internal static void Send(GameObject go, string name, params object[] args)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
                if (m.awoken) Call(m, name, args);
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour m in All<MonoBehaviour>())
                if (m.enabled && m.started) Call(m, name);
        }

        static void RunStarts()
        {
            MonoBehaviour[] waiting;
            while ((waiting = All<MonoBehaviour>().Where(m => !m.started && m.awoken && m.enabled).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour m in waiting)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
        }

        /// <summary>
        /// Only OnMouseOver, OnMouseDown and OnMouseUp are sent here. Unity also sends
        /// OnMouseEnter, OnMouseExit, OnMouseDrag and OnMouseUpAsButton, which scripts never
        /// receive in this stub.
        /// </summary>
        static void Mouse()
        {
            Camera cam = Camera.main;
            Collider hit = cam ? cam.Pick(Input.mousePosition) : null;
            if (hit) Send(hit.gameObject, "OnMouseOver");
            if (Input.GetMouseButtonDown(0) && hit)
            {
                pressed = hit;
                Send(hit.gameObject, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                Send(pressed.gameObject, "OnMouseUp");
                pressed = null;
            }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { routine = routine, methodName = name };
            owner.coroutines.Add(c);
            Advance(owner, c);
            return c;
        }

        static void Advance(MonoBehaviour owner, Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Caught(owner.GetType().Name + " coroutine", e);
                return;
            }
            object y = c.routine.Current;
            // Unity's WaitForEndOfFrame resumes later in the same frame, and WaitForFixedUpdate
            // resumes after the next physics step. In this stub, any value other than
            // WaitForSeconds or a Coroutine acts like null and waits until the next frame's
            // coroutine step.
            c.waitingFor = y is WaitForSeconds w ? (object)(time + w.seconds) : y is Coroutine ? y : frame;
        }

        static void StepCoroutines()
        {
            foreach (MonoBehaviour m in All<MonoBehaviour>())
            {
                foreach (Coroutine c in m.coroutines.ToArray())
                {
                    bool ready = c.waitingFor is float until ? time >= until - 1e-5f
                               : c.waitingFor is Coroutine other ? other.done
                               : frame > (int)c.waitingFor;
                    if (!c.done && ready) Advance(m, c);
                }
                m.coroutines.RemoveAll(c => c.done);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return Engine.inFixed ? Engine.FixedStep : Engine.frameDelta; } }
        public static float time { get { return Engine.inFixed ? Engine.fixedTime : Engine.time; } }
        public static float timeSinceLevelLoad { get { return time - Engine.levelStart; } }
    }

    public enum KeyCode { Space, Escape }

    /// <summary>Input as the host sets it; a press or release shows in GetKeyDown/Up for that one frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// An unknown key name gives false here. Unity's Input.GetKeyDown and GetKeyUp throw an
        /// ArgumentException for a key name they do not know.
        /// </summary>
        public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains("mouse" + button); }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        // Host side.
        public static void SetMousePosition(float x, float y) { mousePosition = new Vector3(x, y, 0); }
        public static void SetMouseButton(int button, bool pressed) { SetKey("mouse" + button, pressed); }
        public static void SetKey(string name, bool pressed)
        {
            name = name.ToLowerInvariant();
            if (pressed && held.Add(name)) down.Add(name);
            if (!pressed && held.Remove(name)) up.Add(name);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Application
    {
        /// <summary>
        /// This is always true in this stub. In Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static string loadedLevelName { get { return Engine.LevelName(Engine.loadedLevel); } }
        public static void LoadLevel(int index) { Engine.LoadLevel(index.ToString()); }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("[log] " + message); }
        public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
        public static void LogError(object message) { Engine.Print("[error] " + message); }
    }
}

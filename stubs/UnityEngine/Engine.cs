// Stand-in for the Unity engine: the frame loop, scenes, input, camera, physics and the
// application. Engine is the host's side (not a Unity member): it registers scene builders,
// feeds input and runs frames. Not Unity's code; it follows Unity's documented behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pendingScene;
        private static GameObject mouseTarget;
        internal static int frameCount;

        /// <summary>Where logs, sounds and the GUI listing go.</summary>
        public static TextWriter Out = Console.Out;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            foreach (GameObject o in objects)
                MarkDestroyed(o);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            mouseTarget = null;
            Application.loadedLevelName = name;
            scenes[name]();
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static void Register(MonoBehaviour mb)
        {
            // As Unity's serializer does, a public GUIStyle field is never left null.
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(GUIStyle) && f.GetValue(mb) == null)
                    f.SetValue(mb, new GUIStyle());
            behaviours.Add(mb);
            Call(mb, "Awake");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            c.Step();
            if (!c.done)
                coroutines.Add(c);
            return c;
        }

        internal static void Destroy(Object obj)
        {
            if (obj)
                toDestroy.Add(obj);
        }

        public static void Frame()
        {
            frameCount++;
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.started && Live(b))
                    {
                        b.started = any = true;
                        object r = Call(b, "Start");
                        if (r is IEnumerator e)
                            b.StartCoroutine(e);
                    }
            }
            MouseEvents();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Live(b))
                    Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.owner && c.waitingFor())
                    c.Step();
            coroutines.RemoveAll(c => c.done || !c.owner);
            GUI.BeginFrame();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Live(b))
                    Call(b, "OnGUI");
            foreach (Object o in toDestroy)
                DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
            Time.time += Time.deltaTime;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>The window closes: OnApplicationQuit everywhere, and the prefs are written.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b))
                    Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Every live component of type T in the scene, in creation order.</summary>
        public static List<T> FindAll<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject o in objects)
                if (o)
                    foreach (Component c in o.components)
                        if (c is T t && c)
                            found.Add(t);
            return found;
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            string[] trace = (e.StackTrace ?? "").Split('\n');
            Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + trace[0].Trim());
        }

        private static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject && b.gameObject.inScene;

        private static object Call(MonoBehaviour b, string method)
        {
            MethodInfo m = null;
            for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null)
                return null;
            try { return m.Invoke(b, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        private static void MouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = null;
                if (Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.MaxValue))
                    mouseTarget = hit.collider.gameObject;
            }
            if (!mouseTarget)
                return;
            // Only OnMouseDrag and OnMouseUp go out here; Unity also sends OnMouseDown,
            // OnMouseEnter, OnMouseOver and OnMouseExit.
            foreach (MonoBehaviour b in mouseTarget.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c))
                if (b.started && Live(b))
                    Call(b, Input.GetMouseButtonUp(0) ? "OnMouseUp" : "OnMouseDrag");
            if (Input.GetMouseButtonUp(0))
                mouseTarget = null;
        }

        /// <summary>
        /// No OnDisable or OnDestroy is called here or when LoadScene clears the scene, unlike
        /// Unity.
        /// </summary>
        private static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                objects.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Unity measures each frame's real length, but here deltaTime stays a fixed 1/60 second
        /// unless set, and time grows by it once per frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always LinuxPlayer in this stub; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(string name) => Engine.RequestScene(name);
        /// <summary>
        /// Both do nothing in this stub, whereas Unity's Quit closes the player and CancelQuit
        /// stops a quit in progress.
        /// </summary>
        public static void CancelQuit() { }
        public static void Quit() { }
        /// <summary>
        /// Only writes the address to Out; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Out.WriteLine("open url: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here; in Unity these are read-only properties giving the current
        /// window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
    }

    public enum KeyCode { None, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        private static readonly bool[] down = new bool[3], held = new bool[3], up = new bool[3];
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Always 0 for any name here; Unity returns the named axis's value and throws for an axis
        /// not set up.
        /// </summary>
        public static float GetAxis(string axis) => 0f;

        /// <summary>Host use: the mouse goes to a screen point; a button goes down or up this frame.</summary>
        public static void Mouse(Vector3 screenPoint, int button = -1, bool press = false)
        {
            mousePosition = screenPoint;
            if (button < 0)
                return;
            down[button] = press;
            up[button] = !press;
            held[button] = press;
        }

        /// <summary>Host use: a key is released this frame.</summary>
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysUp.Clear();
        }
    }

    /// <summary>A top-down orthographic camera over the x/z plane, z up the screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 4f;

        /// <summary>
        /// Takes the first enabled camera in creation order, whatever its tag; Unity's main is the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.FindAll<Camera>().Find(c => c.enabled);

        private float Scale => Screen.height / (2f * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3(Screen.width / 2f + (p.x - transform.position.x) * Scale,
                        Screen.height / 2f + (p.z - transform.position.z) * Scale,
                        transform.position.y - p.y);

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            new Vector3(transform.position.x + (s.x - Screen.width / 2f) / Scale,
                        transform.position.y - s.z,
                        transform.position.z + (s.y - Screen.height / 2f) / Scale);

        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), new Vector3(0, -1, 0));

        public bool Sees(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>The nearest box collider along the ray (slab test), within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            // Only box colliders take part, as axis-aligned boxes sized by size alone; Unity tests
            // every collider type, with the transform's rotation and scale applied.
            foreach (BoxCollider box in Engine.FindAll<BoxCollider>())
            {
                if (!box.enabled)
                    continue;
                Vector3 c = box.transform.position + box.center;
                // With tMin starting at 0, a ray whose origin is inside a box hits it at distance
                // 0; Unity's Raycast does not detect colliders that contain the origin.
                float tMin = 0f, tMax = best;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis], lo = c[axis] - box.size[axis] / 2, hi = c[axis] + box.size[axis] / 2;
                    if (Math.Abs(d) < 1e-9f)
                        miss = o < lo || o > hi;
                    else
                    {
                        float t1 = (lo - o) / d, t2 = (hi - o) / d;
                        tMin = Math.Max(tMin, Math.Min(t1, t2));
                        tMax = Math.Min(tMax, Math.Max(t1, t2));
                        miss = tMin > tMax;
                    }
                }
                if (!miss && tMin <= best)
                {
                    best = tMin;
                    hit.collider = box;
                    hit.distance = tMin;
                }
            }
            return hit.collider != null;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): not the engine, a plain host that lets the game's scripts run.
// Engine is the host's side: it runs frames, sends the engine's messages and takes typed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        /// <summary>
        /// Only a GameObject is destroyed here, and at once. Unity also destroys a single component
        /// passed in, and it waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.Kill();

        public static GameObject Instantiate(GameObject original)
        {
            // The copy keeps the original's name, takes no children and gets shallow copies of the
            // components. Unity adds (Clone) to the name, copies the whole hierarchy and remaps
            // references inside it.
            var copy = new GameObject(original.name) { active = false };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
                copy.Add(c.Clone());
            copy.SetActive(original.active);
            return copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public bool activeSelf => active;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Add(c);
            return c;
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (active) b.Wake();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only this object's own behaviours are woken or told OnDisable, and OnEnable is never
            // sent. Unity also reaches the children and sends OnEnable.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (value) b.Wake();
                else if (b.awoken && b.enabled) Engine.Send(b, "OnDisable");
        }

        internal void Kill()
        {
            SetActive(false);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Dead => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            var c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Only the parent's position is added here. Unity also applies the parent's rotation
            // and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            var keep = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = keep;
        }

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Pivot starts at (0, 0) here, while a new RectTransform in Unity starts at (0.5, 0.5).
        /// </summary>
        public Vector2 pivot;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this sends neither OnEnable nor OnDisable, unlike Unity, which sends them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(r => r.routine == routine);
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>The host's side: frames, messages, input, quitting.</summary>
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public double at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        static readonly List<Func<float, bool>> tickers = new List<Func<float, bool>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;

        /// <summary>Set once Application.Quit has ended the app.</summary>
        public static bool HasQuit { get; internal set; }

        public static void Frame()
        {
            // Each frame lasts exactly one target-rate step, 1/60 s when no rate is set, instead
            // of the measured time Unity uses.
            float dt = Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            now += dt;
            var ticking = tickers.ToList();
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Live().Where(b => b.started))
                Send(b, "Update");
            foreach (var i in invokes.Where(i => i.at <= now + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner != null) Send(i.owner, i.method);
            }
            foreach (var r in coroutines.Where(r => r.at <= now + 1e-6).ToList())
                Step(r);
            foreach (var t in ticking)
                if (tickers.Contains(t) && !t(dt)) tickers.Remove(t);
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (double end = now + seconds - 1e-6; now < end;)
                Frame();
        }

        public static void Pause(bool pause)
        {
            foreach (var b in Live())
                Send(b, "OnApplicationPause", pause);
        }

        public static void KeyDown(KeyCode key) => Input.keys.Add(key);

        public static void MouseDown(Vector3 position)
        {
            Input.down = true;
            Input.mousePosition = position;
        }

        public static void MouseUp(Vector3 position)
        {
            Input.up = true;
            Input.mousePosition = position;
        }

        /// <summary>Leaves the scene: every object is destroyed and pending work dropped.</summary>
        public static void Unload()
        {
            foreach (var o in objects.ToList())
                o.Kill();
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            tickers.Clear();
            HasQuit = false;
        }

        /// <summary>Calls tick with each frame's seconds until it returns false.</summary>
        internal static void Tick(Func<float, bool> tick) => tickers.Add(tick);

        internal static void Later(Action action) => Tick(dt => { action(); return false; });

        internal static List<MonoBehaviour> Live() => behaviours.Where(b => b != null && b.awoken && b.enabled && b.gameObject.active).ToList();

        internal static void Send(MonoBehaviour b, string method, params object[] args)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, method), out var m))
                methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, routine = routine };
            coroutines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!coroutines.Contains(r)) return;
            if (r.owner == null || !r.owner.gameObject.active || !r.routine.MoveNext())
            {
                coroutines.Remove(r);
                return;
            }
            r.at = now + 1e-5 + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Returns the first object with a Camera, whatever its tag. Unity looks for the camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o != null).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        /// <summary>
        /// Plays nothing here.
        /// </summary>
        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// This is a folder named save under the working directory, not Unity's per-platform
        /// location.
        /// </summary>
        public static string persistentDataPath = Path.GetFullPath("save");

        /// <summary>Ends the app as a phone does: a pause, then the quit message.</summary>
        public static void Quit()
        {
            Engine.Pause(true);
            foreach (var b in Engine.Live())
                Engine.Send(b, "OnApplicationQuit");
            Engine.HasQuit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, not the real display's.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool down, up;
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// The button number is ignored here, while Unity tracks each mouse button on its own.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;

        internal static void Clear()
        {
            keys.Clear();
            down = up = false;
        }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// max itself is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Log(float f, float p) => (float)Math.Log(f, p);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.txt beside the program; null when there is none.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer { }
}

// Stand-in for the Unity engine (namespace UnityEngine). Not Unity: it holds only the members that
// the game's scripts in src/ call, and the host's frame loop (Engine) that the example and the tests
// drive. Nothing is drawn and nothing sounds; every component keeps state that can be read.
// Contacts follow a plain rule: two enabled colliders of different objects touch while their
// centres are closer than Engine.contactDistance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name and is always made active; Unity's Instantiate
            // adds (Clone) to the name and keeps the original's activeSelf.
            GameObject clone = Engine.Clone(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                // Nothing runs on destruction here, no OnDisable or OnDestroy, unlike Unity, which
                // sends both.
                Engine.destroys.Add((obj, Engine.time + t));
            }
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag, unlike Unity, which throws when a tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                Add((Component)Activator.CreateInstance(type));
            }
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                // Only OnEnable is called when an object becomes active; going inactive calls no
                // OnDisable, unlike Unity.
                Engine.Enable(Tree());
            }
            foreach (MonoBehaviour b in Tree().SelectMany(o => o.components.OfType<MonoBehaviour>()))
            {
                b.enableSeen &= b.gameObject.activeInHierarchy;
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            // Searches inactive objects of the tree too; Unity's GetComponentInChildren with no
            // argument skips inactive ones.
            return Tree().SelectMany(o => o.components.OfType<T>()).FirstOrDefault();
        }

        /// <summary>
        /// Neither Awake nor OnEnable runs here: the engine calls OnEnable and Start at the next
        /// frame and never Awake, while Unity runs Awake and OnEnable inside AddComponent on an
        /// active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>This object and all below it, depth first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        public static GameObject FindWithTag(string tag)
        {
            // An unknown tag gives null in this stub, unlike Unity, which throws for a tag that is
            // not defined.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, enableSeen;

        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
        }
    }

    internal class Coroutine
    {
        public MonoBehaviour owner;
        public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        public float wakeAt;

        /// <summary>Runs to the next wait; a yielded IEnumerator runs nested, at once.</summary>
        public void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                }
                else
                {
                    wakeAt = Engine.time + (top.Current is WaitForSeconds wait ? wait.seconds : 0f);
                    return;
                }
            }
            Engine.coroutines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position, as Unity's does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // Parent scale is ignored in world position; Unity's world position includes the
            // parents' scale.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 up
        {
            get { return rotation * new Vector3(0f, 1f, 0f); }
            set { rotation = Quaternion.FromToRotation(new Vector3(0f, 1f, 0f), value); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Moves along the object's own rotated axes.</summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public Vector2 normalized
        {
            get { return magnitude > 0f ? this / magnitude : zero; }
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f)
            {
                return target;
            }
            return new Vector2(current.x + toTarget.x / distance * maxDistanceDelta, current.y + toTarget.y / distance * maxDistanceDelta);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public override string ToString()
        {
            // Prints only x and y; Unity's Vector3 prints z as well.
            return ((Vector2)this).ToString();
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double half = angle * Math.PI / 360.0;
            Vector3 n = axis * (float)(Math.Sin(half) / axis.magnitude);
            return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(half));
        }

        /// <summary>Turns about z, then x, then y, as Unity's Euler does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, new Vector3(0f, 1f, 0f)) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, Vector3.forward);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 axis = Vector3.Cross(from, to);
            float dot = from.x * to.x + from.y * to.y + from.z * to.z;
            float angle = Mathf.Atan2(axis.magnitude, dot) * Mathf.Rad2Deg;
            return AngleAxis(angle, axis.magnitude > 1e-6f ? axis : Vector3.forward);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>Leaves out max; gives min when both are equal.</summary>
        public static int Range(int min, int max)
        {
            return min >= max ? min : generator.Next(min, max);
        }

        /// <summary>Takes both ends.</summary>
        public static float Range(float min, float max)
        {
            return min + generator.Next(0, (1 << 24) + 1) / (float)(1 << 24) * (max - min);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime
        {
            // A fixed 1/60 s times timeScale, unlike Unity, where it is the measured length of the
            // last frame.
            get { return Engine.step * timeScale; }
        }
    }

    /// <summary>Kept in the file that PLAYERPREFS_FILE names, else playerprefs.txt here.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs()
        {
            string wanted = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
            if (wanted != file)
            {
                file = wanted;
                prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return prefs;
        }

        internal static void Forget()
        {
            file = null;
        }

        static void Set(string key, string value)
        {
            if (Prefs().TryGetValue(key, out string old) && old == value)
            {
                return;
            }
            prefs[key] = value;
            // Each change is written to the file at once; Unity keeps prefs in memory until Save
            // or quit.
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Prefs().TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Prefs().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The device's network; the host sets it.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

        public static void OpenURL(string url)
        {
            // Prints the address instead of opening it.
            Console.WriteLine("Open URL: " + url);
        }

        public static void Quit()
        {
            // Only stops the host's frame loop; no OnApplicationQuit message is sent, unlike
            // Unity.
            Engine.quit = true;
        }
    }

    public enum KeyCode
    {
        Q,
        E
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public static class Handheld
    {
        public static int vibrations;

        public static void Vibrate()
        {
            vibrations++;
        }
    }

    public class Animator : Behaviour
    {
        public string state;
        public float normalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // Only records the state and time; nothing is animated.
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true until Pause, even past the clip's end; in Unity a clip that
            // does not loop stops by itself.
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        internal float fallSpeed;
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    /// <summary>
    /// The engine's part, which nothing in src/ calls: the scene and its frame loop, run by the
    /// example and the tests.
    /// </summary>
    public static class Engine
    {
        public const float step = 1f / 60f;
        public static float contactDistance = 0.5f;
        /// <summary>Scaled time since the scene was cleared.</summary>
        public static float time;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The active objects of the scene.</summary>
        public static IEnumerable<GameObject> Scene
        {
            get { return objects.Where(o => o.activeInHierarchy).ToList(); }
        }

        /// <summary>Empties the scene and sets time, input, the network and the ad stand-in back.</summary>
        public static void Clear()
        {
            objects.Clear();
            destroys.Clear();
            coroutines.Clear();
            touching.Clear();
            keys.Clear();
            time = 0f;
            quit = false;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Handheld.vibrations = 0;
            Application.internetReachability = NetworkReachability.NotReachable;
            PlayerPrefs.Forget();
            GoogleMobileAds.Api.BannerView.onScreen = null;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        /// <summary>Holds these keys down for the next frame.</summary>
        public static void Press(params KeyCode[] pressed)
        {
            keys.UnionWith(pressed);
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds / step));
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames && !quit; i++)
            {
                Frame();
            }
        }

        static List<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static void Frame()
        {
            Enable(objects.Where(o => o.activeInHierarchy));
            for (List<MonoBehaviour> fresh = Fresh(); fresh.Count > 0; fresh = Fresh())
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }

            foreach (Rigidbody2D body in Live<Rigidbody2D>().Where(r => r.gravityScale > 0f))
            {
                body.fallSpeed += 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position = body.transform.position - new Vector3(0f, body.fallSpeed * Time.deltaTime, 0f);
            }

            List<Collider2D> colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two enabled colliders under different roots touch by centre distance
                    // alone, whatever their shapes; Unity tests the shapes' overlap and sends
                    // OnTriggerEnter2D only where one collider is a trigger.
                    if (Root(a) != Root(b) && (a.transform.position - b.transform.position).magnitude < contactDistance)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Trigger(a.gameObject, b);
                            Trigger(b.gameObject, a);
                        }
                    }
                }
            }
            touching = now;

            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, "Update");
                }
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                // Coroutines keep running while their object is inactive and stop only when it is
                // destroyed, whereas Unity stops them on deactivation; a routine started earlier
                // this frame whose wait is null resumes in this same pass, while Unity waits for
                // the next frame.
                if (c.wakeAt <= time && coroutines.Contains(c))
                {
                    c.Step();
                }
            }

            foreach (var d in destroys.Where(d => d.at <= time).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }

            time += Time.deltaTime;
            keys.Clear();
        }

        static List<MonoBehaviour> Fresh()
        {
            return Live<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList();
        }

        static GameObject Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        internal static void Enable(IEnumerable<GameObject> activated)
        {
            foreach (MonoBehaviour b in activated.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.enabled && !b.enableSeen && b.gameObject.activeInHierarchy)
                {
                    b.enableSeen = true;
                    Call(b, "OnEnable");
                }
            }
        }

        static void Trigger(GameObject target, Collider2D other)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled)
                {
                    Call(b, "OnTriggerEnter2D", other);
                }
            }
        }

        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = methods[key] = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(Collider2D) }, null);
            }
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Kill(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            foreach (GameObject o in gameObject.Tree().ToList())
            {
                o.destroyed = true;
                objects.Remove(o);
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            // Destroying only a component leaves its coroutines running; Unity stops them.
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
        }

        /// <summary>
        /// Copies a whole hierarchy with each component's field values; a field that points into
        /// the original's hierarchy points into the copy's. The copy is active.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(original, null, map);
            root.activeSelf = true;
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = c.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object copy))
                        {
                            field.SetValue(c, copy);
                        }
                        else if (value is Object[] array)
                        {
                            var copies = (Object[])array.Clone();
                            for (int i = 0; i < copies.Length; i++)
                            {
                                if (copies[i] != null && map.TryGetValue(copies[i], out Object element))
                                {
                                    copies[i] = element;
                                }
                            }
                            field.SetValue(c, copies);
                        }
                    }
                }
            }
            return root;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = go;
            go.components.Clear();
            foreach (Component c in original.components)
            {
                // MemberwiseClone copies every field, private run-time state included; Unity's
                // Instantiate copies only serialized fields.
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                if (copy is MonoBehaviour b)
                {
                    b.started = b.enableSeen = false;
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            go.transform = (Transform)go.components[0];
            go.transform.children = new List<Transform>();
            go.transform.parentTransform = parent;
            parent?.children.Add(go.transform);
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }
    }
}

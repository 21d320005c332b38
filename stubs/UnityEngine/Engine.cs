// Stand-in for the Unity engine: the frame loop that sends the scripts their messages, with time,
// coroutines, 2D contacts, animation events and scene loading. A host calls Engine.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resume)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<(Animator owner, string method, float at)> events = new List<(Animator, string, float)>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string sceneToLoad;
        internal static string activeScene;
        static float fixedTime;
        public const float FixedStep = 0.02f;
        public static bool quit;

        /// <summary>The host registers each scene's builder under its name.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Replaces the current scene's objects with the named scene's, at once.</summary>
        public static void Load(string name)
        {
            foreach (var go in objects.ToList()) MarkDestroyed(go);
            objects = new List<GameObject>();
            coroutines.Clear();
            events.Clear();
            contacts.Clear();
            activeScene = name;
            sceneToLoad = null;
            scenes[name]();
        }

        public static void Frame(float seconds)
        {
            Time.unscaledTime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            WakeAndStart();
            for (fixedTime += Time.deltaTime; fixedTime >= FixedStep && Time.timeScale > 0; fixedTime -= FixedStep)
            {
                Send("FixedUpdate");
                Contacts();
            }
            Send("Update");
            RunCoroutines();
            foreach (var e in events.Where(e => e.at <= Time.time).ToList())
            {
                events.Remove(e);
                if (e.owner != null && e.owner.gameObject.activeInHierarchy) SendMessage(e.owner.gameObject, e.method, null);
            }
            Input.EndFrame();
            foreach (var obj in destroyQueue.ToList()) DestroyNow(obj);
            destroyQueue.Clear();
            if (sceneToLoad != null) Load(sceneToLoad);
        }

        static void WakeAndStart()
        {
            foreach (var go in objects.Where(g => g.activeInHierarchy && !g.awake).ToList())
            {
                go.awake = true;
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, "Awake", null);
            }
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        // Each behaviour that is still active and enabled when its turn comes, and has started.
        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.gameObject.activeInHierarchy && b.enabled && !b.destroyed) Call(b, message, null);
        }

        internal static void SendMessage(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled) Call(b, message, arg);
        }

        // A message is looked up by name on the most derived class first, public or not.
        static void Call(Behaviour b, string message, object arg)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                messages[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine($"{b.GetType().Name}.{message}: {e.InnerException}"); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Advance(owner, routine);
            return new Coroutine();
        }

        static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            // Only WaitForSeconds delays here. A yield of null or a Coroutine is due at once, so a
            // routine started in Start or Update resumes after Update in that same frame, whereas
            // Unity waits for the next frame or for the nested coroutine to finish.
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            coroutines.Add((owner, routine, Time.time + wait));
        }

        // A coroutine stops when its object is destroyed or deactivated.
        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.resume <= Time.time)
                {
                    coroutines.Remove(c);
                    Advance(c.owner, c.routine);
                }
            }
        }

        internal static void AnimationEvent(Animator owner, string method, float delay) => events.Add((owner, method, Time.time + delay));

        static void Contacts()
        {
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
            {
                // Unlike Unity's 2D physics, contacts here need no Rigidbody2D and solid boxes are
                // never pushed apart. For collisions only the enter message is sent: there is no
                // OnCollisionExit2D and no Stay message of either kind.
                if (a.isTrigger || b.isTrigger)
                {
                    SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                    SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
                if (a != null && b != null && (a.isTrigger || b.isTrigger))
                {
                    SendMessage(a.gameObject, "OnTriggerExit2D", b);
                    SendMessage(b.gameObject, "OnTriggerExit2D", a);
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime => Engine.FixedStep;
        internal static float unscaledTime;
        // Kept across scene loads, as in Unity.
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>The host presses or releases a key before a frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed) held.Remove(key);
        }

        internal static void EndFrame() => down.Clear();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        /// <summary>
        /// Only Vertical reads keys here, jumping straight to -1, 0 or 1, and Horizontal gives 0.
        /// Unity's input manager maps Horizontal to A/D and the arrows and smooths keyboard axes.
        /// </summary>
        public static float GetAxis(string axis) => axis != "Vertical" ? 0 :
            (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual bool Overlaps(Collider2D other) => false;
    }

    /// <summary>An axis-aligned box of the given size around its object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Unlike Unity's BoxCollider2D, this ignores rotation, scale and offset. It overlaps only
        /// another BoxCollider2D, since the base class overlaps nothing.
        /// </summary>
        internal override bool Overlaps(Collider2D other) => other is BoxCollider2D box &&
            Math.Abs(transform.position.x - box.transform.position.x) * 2 < size.x + box.size.x &&
            Math.Abs(transform.position.y - box.transform.position.y) * 2 < size.y + box.size.y;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class LayerMask
    {
        /// <summary>The layer names of the project's settings; the game sets its own.</summary>
        public static readonly string[] layers = "Default,TransparentFX,Ignore Raycast,,Water,UI".Split(',').Concat(new string[26]).ToArray();
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>Animation events: when the bool turns true, the method is called by name after the clip's length.</summary>
        public List<(string parameter, string method, float clipLength)> events = new List<(string, string, float)>();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name))
                foreach (var e in events.Where(e => e.parameter == name)) Engine.AnimationEvent(this, e.method, e.clipLength);
            bools[name] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public float clipLength;
        float until = -1;
        public bool isPlaying => Time.unscaledTime < until;
        public void Play() => until = Time.unscaledTime + clipLength;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class SpriteRenderer : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize * 2 / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    /// <summary>A display of fixed modes, starting windowed at 1280 x 720.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen;
        public static Resolution[] resolutions => new[] { (1280, 720), (1600, 900), (1920, 1080) }
            .Select(r => new Resolution { width = r.Item1, height = r.Item2 }).ToArray();

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

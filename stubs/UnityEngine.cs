// Stand-in for the Unity engine (Unity 4 API), the host of the game in src/; not a rebuild of it.
// No physics is simulated and nothing is rendered: the host reports contacts by sending
// OnCollisionEnter/Stay/Exit (with a Collision) or OnTriggerEnter (with the other Collider).
// It keeps one scene of GameObjects and sends Unity's messages by name, one frame a Host.Frame().
// Android's Java side is not rebuilt either: each call to it is recorded in AndroidJavaObject.calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using SkiaSharp;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: the scenes it builds, the input of the next frame, the frame loop.
    /// </summary>
    public static class Host
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<Touch> touches = new List<Touch>();
        public static KeyCode? keyDown;//pressed in the next frame only
        public static string click;//text of the GUI button clicked in the next frame
        public static bool quit;
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static bool loading;
        internal static string levelToLoad;

        public static void Frame(int count = 1)
        {
            for (int n = 0; n < count; n++)
            {
                // Time advances by a fixed 0.02 seconds each frame here, whatever the real time.
                // Unity's deltaTime instead follows the frame rate.
                Time.time += Time.deltaTime;
                List<MonoBehaviour> live = Behaviours();
                foreach (MonoBehaviour b in live)
                    if (b.Runs && !b.started) { b.started = true; b.Send("Start"); }
                // FixedUpdate runs exactly once per frame here, before Update. Unity runs it on
                // its own fixed timestep, which can mean zero or several times in a frame.
                SendAll(live, "FixedUpdate");
                SendAll(live, "Update");
                live.ForEach(b => b.RunInvokes());
                SendAll(live, "OnGUI");
                keyDown = null;
                click = null;
                foreach (Object o in toDestroy)
                    if (o is GameObject) scene.Remove((GameObject)o);
                    else ((Component)o).gameObject.components.Remove((Component)o);
                toDestroy.Clear();
                if (levelToLoad != null) Load();
            }
        }

        static void SendAll(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
                if (b.Runs && b.started) b.Send(message);
        }

        // A GameObject that the host keeps outside the scene: not found, not updated, only instantiated
        public static GameObject Prefab(string name, string tag = "Untagged")
        {
            GameObject g = new GameObject(name) { tag = tag };
            scene.Remove(g);
            return g;
        }

        // Empties the scene and everything kept for the run (for tests)
        public static void Reset()
        {
            scene.ForEach(Object.Kill);
            scene.Clear();
            toDestroy.Clear();
            levelToLoad = null;
            touches.Clear();
            keyDown = null;
            click = null;
            quit = false;
            Time.time = 0;
            PlayerPrefs.DeleteAll();
            Resources.loaded.Clear();
            AndroidJavaObject.calls.Clear();
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return scene.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Load()
        {
            string name = levelToLoad;
            levelToLoad = null;
            scene.Where(g => !g.persistent).ToList().ForEach(Object.Kill);
            scene.RemoveAll(g => g.destroyed);
            int first = scene.Count;
            loading = true;
            scenes[name]();
            loading = false;
            scene.Skip(first).Where(g => g.active).ToList().ForEach(g => g.Wake());
        }
    }

    public class Object
    {
        internal bool destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here: a Component makes this cast throw. Unity
            // instead clones the component's whole object.
            GameObject from = (GameObject)original;
            GameObject clone = new GameObject(from.name + "(Clone)") { tag = from.tag, active = from.active };
            foreach (Component c in from.components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, f.GetValue(c));
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (clone.active && !Host.loading) clone.Wake();
            return clone;
        }

        // Marked at once, so it gets no further messages; taken out of the scene at the frame's end
        public static void Destroy(Object obj)
        {
            // Unity's Destroy keeps the object until after the current Update loop, so the object
            // compares unequal to null until then; here it equals null at once.
            Kill(obj);
            Host.toDestroy.Add(obj);
        }

        internal static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject) ((GameObject)obj).components.ForEach(c => c.destroyed = true);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target is Component ? ((Component)target).gameObject : (GameObject)target).persistent = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        // As in Unity, a destroyed object equals null
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return a.destroyed;
            if (ReferenceEquals(a, null)) return b.destroyed;
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return base.Equals(o); }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal bool persistent;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.scene.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour && active && !Host.loading && Host.scene.Contains(this)) (c as MonoBehaviour).Wake();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (Host.loading || !Host.scene.Contains(this)) return;
            if (value) Wake();
            else foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (b.awoken && b.enabled) b.Send("OnDisable");
        }

        internal void Wake()
        {
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Wake());
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no method takes is silently ignored here, whereas Unity's SendMessage
            // reports an error by default.
            object[] args = value == null ? new object[0] : new[] { value };
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(methodName, args));
        }

        internal static IEnumerable<GameObject> Live()
        {
            return Host.scene.Where(g => !g.destroyed && g.active);
        }

        public static GameObject Find(string name)
        {
            return Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Live().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<KeyValuePair<string, float[]>> invokes = new List<KeyValuePair<string, float[]>>();//name, (due, every)

        internal bool Runs { get { return !destroyed && gameObject.active && enabled; } }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new KeyValuePair<string, float[]>(methodName, new[] { Time.time + time, repeatRate }));
        }

        internal void RunInvokes()
        {
            foreach (KeyValuePair<string, float[]> i in invokes.ToList())
            {
                if (destroyed || i.Value[0] > Time.time) continue;
                if (i.Value[1] > 0) i.Value[0] += i.Value[1];
                else invokes.Remove(i);
                Send(i.Key);
            }
        }

        // Awake the first time, then OnEnable, when it comes alive on an active object
        internal void Wake()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (enabled && !destroyed) Send("OnEnable");
        }

        // Calls the method of that name whatever its access; one that takes no argument takes the message too
        internal void Send(string message, params object[] args)
        {
            MethodInfo[] all = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            MethodInfo m = all.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length)
                ?? all.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == 0);
            if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        Vector3 angles;
        Transform up;

        // A child keeps its offset from its parent, so it moves with it
        public Vector3 position
        {
            // Only the parent's position is applied here; unlike in Unity, its rotation and scale
            // are not.
            get { return up == null ? local : up.position + local; }
            set { local = up == null ? value : value - up.position; }
        }

        public Transform parent
        {
            get { return up; }
            set { Vector3 p = position; up = value; position = p; }
        }

        public Vector3 eulerAngles
        {
            get { return angles; }
            set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = angles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }

        static float Wrap(float a)
        {
            a %= 360;
            return a < 0 ? a + 360 : a;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    // Kept as its Euler angles
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum ForceMode { Impulse }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionZ = 8, FreezeRotation = 112 }

    // No physics: it keeps what the game sets, and an impulse adds to the velocity
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity;
        public RigidbodyConstraints constraints;

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            velocity += new Vector3(x, y, z);
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    // What the host hands to OnCollisionEnter/Stay/Exit: the other object of the contact
    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject other) { gameObject = other; }

        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class AudioSource : Component
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying becomes true even with no clip and stays true until Stop. In Unity, playing
        /// needs a clip, and isPlaying turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true after Play. Unity's ParticleSystem stops playing once a non-looping
        /// system's duration is over and its particles are gone.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class ScriptableObject : Object { }

    // Blank pixels; EncodeToPNG makes a real PNG of them
    public class Texture2D : Object
    {
        int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public byte[] EncodeToPNG()
        {
            using (SKBitmap bitmap = new SKBitmap(width, height))
            using (SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                return data.ToArray();
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    // Kept for the run
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, in memory; Unity also saves them to disk between runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        public static string dataPath = FindAssets();

        // At the frame's end
        public static void LoadLevel(string name) { Host.levelToLoad = name; }

        public static void Quit()
        {
            Host.Behaviours().ForEach(b => b.Send("OnApplicationQuit"));
            // Quit only sets this flag, and frames can still run afterwards; in a Unity player the
            // program ends.
            Host.quit = true;
        }

        // The project's Assets folder: the first one above the program
        static string FindAssets()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
            return "Assets";
        }
    }

    // Assets/Resources/name.json: {"class": "ItsScriptableObject", its public fields...}; one object a name
    public static class Resources
    {
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object o;
            if (loaded.TryGetValue(path, out o)) return o;
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            string name = JsonDocument.Parse(json).RootElement.GetProperty("class").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
            return loaded[path] = (Object)JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount { get { return Host.touches.Count; } }

        public static Touch GetTouch(int index) { return Host.touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return Host.keyDown == key; }
    }

    // The screen is laid out in world units
    public class Camera
    {
        public static Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) { return Host.click == text; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public static List<JavaCall> calls = new List<JavaCall>();
        string target;

        public AndroidJavaObject(string name) { target = name; }

        public void Call(string methodName, params object[] args) { Record(target, methodName, args); }

        public void CallStatic(string methodName, params object[] args) { Record(target, methodName, args); }

        /// <summary>
        /// No Java field is read here: whatever T is, this gives a new object named after the
        /// field, where Unity returns the field's value.
        /// </summary>
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }

        public static void Record(string target, string methodName, params object[] args)
        {
            calls.Add(new JavaCall(target, methodName, args));
            Debug.Log("java: " + target + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose() { }

        public override string ToString() { return target; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public record JavaCall(string target, string method, object[] args);
}

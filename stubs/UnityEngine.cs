// Stand-in for the Unity engine (UnityEngine, .UI, .EventSystems): objects, components, scenes and a
// frame loop (Engine) that the host drives; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Gives the bare name, unlike Unity, whose Object.ToString adds the type in parentheses;
        /// Show prints sprites through this.
        /// </summary>
        public override string ToString() => name;
        /// <summary>
        /// Only clones prefabs from Resources.Load, by calling the registered builder, unlike
        /// Unity, which copies any object.
        /// </summary>
        public static Object Instantiate(Object prefab) { GameObject g = ((Prefab)prefab).Make(); Engine.Wake(g); return g; }
        /// <summary>
        /// Takes effect at once and leaves child objects in Engine.Objects, unlike Unity, which
        /// destroys the object and its children after the current frame's updates.
        /// </summary>
        public static void Destroy(Object o) { GameObject g = o as GameObject ?? ((Component)o).gameObject; g.SetActive(false); g.destroyed = true; Engine.Objects.Remove(g); }
        public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).persistent = true;
    }
    public class Prefab : Object { public Func<GameObject> Make; }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal bool persistent, destroyed;
        readonly List<Component> comps = new List<Component>();
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            comps.Add(transform);
            Engine.Objects.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Kept => persistent || transform.parent != null && transform.parent.gameObject.Kept;
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            Engine.Fill(c, 0);
            comps.Add(c);
            Engine.Wake(this);
            return c;
        }
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        internal bool Under(GameObject g) => this == g || transform.parent != null && transform.parent.gameObject.Under(g);
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            List<GameObject> was = value ? null : Engine.Objects.Where(o => o.activeInHierarchy && o.Under(this)).ToList();
            activeSelf = value;
            // Activation wakes behaviours not yet awoken but never calls OnEnable, which Unity
            // calls on each activation.
            if (value) Engine.Wake(this);
            else foreach (GameObject o in was) Engine.Disable(o);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public virtual Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }
    /// <summary>
    /// Changing enabled here only starts or stops the frame calls; Unity also calls OnEnable or
    /// OnDisable.
    /// </summary>
    public class Behaviour : Component { public bool enabled = true; }
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
        public void StopAllCoroutines() => Engine.Routines.RemoveAll(r => r.Item1 == this);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;
        public Transform parent;
        readonly List<Transform> children = new List<Transform>();
        public override Transform transform => this;
        public Vector3 position
        {
            // Adds parent offsets only and ignores parent rotation and scale, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Moves along world axes, where Unity's Translate defaults to the object's own rotated
        /// axes.
        /// </summary>
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
    }
    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
    public static class Mathf { public static float Clamp(float v, float min, float max) => Math.Max(min, Math.Min(max, v)); }
    /// <summary>
    /// Every frame lasts a fixed 0.02 s and FixedUpdate runs once per frame, unlike Unity, where
    /// frame time varies.
    /// </summary>
    public static class Time { public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f, time; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public static class Input
    {
        internal static HashSet<string> Down = new HashSet<string>();
        public static bool GetKeyDown(string key) => Down.Contains(key);
        /// <summary>Holds the key down for the next frame (host).</summary>
        public static void Press(string key) => Down.Add(key);
    }
    public static class Application
    {
        public static string loadedLevelName = "", persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "match3")).FullName;
        /// <summary>The builders of the scenes, registered by the host.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static void LoadLevel(string name) { if (Engine.InFrame) Engine.Pending = name; else Engine.Load(name); }
    }
    public static class Resources
    {
        /// <summary>The prefabs, registered by the host.</summary>
        public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        /// <summary>
        /// A path with no registered builder throws KeyNotFoundException here; Unity returns null
        /// for a missing resource.
        /// </summary>
        public static Object Load(string path) => new Prefab { name = path, Make = Prefabs[path] };
        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            return (T)(typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : (Object)new Sprite { name = Path.GetFileName(path) });
        }
    }
    public class TextAsset : Object { public string text; }
    public class Sprite : Object { }
    public class SpriteRenderer : Component { public Color color = new Color(1, 1, 1, 1); public Sprite sprite; }
    public class CanvasGroup : Component { public float alpha = 1; }
    public class ParticleSystem : Component { }
    public class RenderTexture : Object { public RenderTexture(int width, int height, int depth) { } }
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        /// <summary>
        /// Draws nothing, unlike Unity's Camera.Render.
        /// </summary>
        public void Render() { }
    }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class WaitForSeconds { public float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForEndOfFrame { }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object o) => JsonSerializer.Serialize(o, o.GetType(), Options);
        public static T FromJson<T>(string json) { T o = Activator.CreateInstance<T>(); FromJsonOverwrite(json, o); return o; }
        public static void FromJsonOverwrite(string json, object o) => Overwrite(JsonDocument.Parse(json).RootElement, o);
        static void Overwrite(JsonElement e, object o)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                var f = o.GetType().GetField(p.Name);
                object value = f?.GetValue(o);
                if (p.Value.ValueKind == JsonValueKind.Object && value != null) Overwrite(p.Value, value);
                else f?.SetValue(o, p.Value.Deserialize(f.FieldType, Options));
            }
        }
    }

    /// <summary>The engine's loop, driven by the host one frame of Time.fixedDeltaTime at a time.</summary>
    public static class Engine
    {
        public static List<GameObject> Objects = new List<GameObject>();
        internal static List<(MonoBehaviour, IEnumerator, float)> Routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static bool InFrame, Building;
        internal static string Pending;

        public static void Reset()
        {
            foreach (GameObject g in Objects) g.persistent = false;
            Unload();
            DG.Tweening.DOTween.KillAll();
        }
        /// <summary>Builds objects whose fields are set before any of them wakes, as a scene file does.</summary>
        public static void Build(Action build)
        {
            Building = true;
            try { build(); } finally { Building = false; }
            foreach (GameObject g in Objects.ToList()) Wake(g);
        }
        internal static void Load(string name)
        {
            Unload();
            Application.loadedLevelName = name;
            Console.WriteLine("scene " + name + (Application.Scenes.ContainsKey(name) ? " loaded" : ": not among these files, empty"));
            Build(Application.Scenes.GetValueOrDefault(name, () => { }));
        }
        static void Unload()
        {
            List<GameObject> gone = Objects.Where(g => !g.Kept).ToList();
            foreach (GameObject g in gone.Where(g => g.activeInHierarchy).ToList()) Disable(g);
            foreach (GameObject g in gone) { g.destroyed = true; Objects.Remove(g); }
        }
        public static void Step()
        {
            InFrame = true;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in Live()) Call(b, "Update");
            foreach (var r in Routines.ToList())
                if (Routines.Remove(r) && r.Item1.gameObject.activeInHierarchy)
                    if (r.Item3 > Time.time + 1e-4f) Routines.Add(r); else Resume(r.Item1, r.Item2);
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Input.Down.Clear();
            InFrame = false;
            if (Pending != null) { string p = Pending; Pending = null; Load(p); }
        }
        static IEnumerable<MonoBehaviour> Live() => Objects.ToList().SelectMany(g => g.GetComponents<MonoBehaviour>())
            .Where(b => b.awoken && b.enabled && b.gameObject.activeInHierarchy);
        internal static void Resume(MonoBehaviour b, IEnumerator routine)
        {
            // Any yielded value other than WaitForSeconds, a nested IEnumerator included, waits
            // one frame; Unity runs a nested coroutine to its end first.
            if (routine.MoveNext()) Routines.Add((b, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }
        internal static void Wake(GameObject root)
        {
            if (Building) return;
            foreach (GameObject g in Objects.Where(o => o.activeInHierarchy && o.Under(root)).ToList())
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
        }
        internal static void Disable(GameObject g)
        {
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>().Where(b => b.awoken)) Call(b, "OnDisable");
        }
        static void Call(MonoBehaviour b, string method)
        {
            try { b.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null); }
            catch (System.Reflection.TargetInvocationException e) { Console.WriteLine("Exception in " + b.GetType().Name + "." + method + ": " + e.InnerException); }
        }
        /// <summary>As Unity's serializer: public [Serializable] class fields get a new instance, public strings "".</summary>
        internal static void Fill(object o, int depth)
        {
            foreach (var f in o.GetType().GetFields())
            {
                Type t = f.FieldType;
                if (f.IsStatic || f.GetValue(o) != null) continue;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (depth < 5 && t.IsClass && (t.Attributes & System.Reflection.TypeAttributes.Serializable) != 0 && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly)
                {
                    object v = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                    Fill(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = new Color(1, 1, 1, 1); }
    public class Image : Graphic { public Sprite sprite; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events), which can't be
// had here. Nothing is drawn: the console is the screen. Engine.Frame plays one frame: Awake, Start
// and Update of the behaviours, then an overlap-only 2D physics step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
        internal static Vector2 Rotate(Vector2 v, float degrees)
        {
            float r = degrees * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    /// <summary>Turns about z only; new Quaternion() is no turn.</summary>
    public struct Quaternion
    {
        public float z, w;
        public static Quaternion Euler(float x, float y, float z)
        {
            float r = z * MathF.PI / 360;
            return new Quaternion { z = MathF.Sin(r), w = MathF.Cos(r) };
        }
        internal float angle => 360 / MathF.PI * MathF.Atan2(z, w);
    }

    public struct Color { public float r, g, b, a; }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Clones the whole hierarchy with its components, as a root object.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The clone's behaviours wake at the next Engine.Frame. Unity calls Awake on active
            // clones inside Instantiate.
            var clone = original.Clone(null);
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Takes effect at once, not at the end of the frame as in Unity. Anything but a GameObject
        /// is ignored here, while Unity would remove a component passed to it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && !go.destroyed)
            {
                go.transform.SetParent(null);
                go.Kill();
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// Only sets the flag. Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Awake waits for the next Engine.Frame. Unity calls it inside AddComponent when the
        /// object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localAngle = transform.localAngle;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Where(c => !(c is Transform)))
                copy.components.Add(c.CloneFor(copy));
            foreach (var child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal void Kill()
        {
            destroyed = true;
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(c => c.gameObject.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();

        internal Component CloneFor(GameObject owner)
        {
            // A shallow copy: fields that refer to objects inside the original hierarchy still
            // point at the originals. Unity's Instantiate remaps such references to their clones.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour b)
                b.awoken = b.started = false;
            return copy;
        }
    }

    /// <summary>Awake, Start, Update and OnCollisionEnter2D are found by name, public or private.</summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float localAngle;
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position and rotation, as the engine does.</summary>
        public Transform parent
        {
            get => parentTransform;
            // Keeps world position and angle but not scale. Unity also changes localScale so the
            // world scale stays the same.
            set { var p = position; var a = angle; SetParent(value); position = p; angle = a; }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        internal Vector3 lossyScale => parentTransform == null ? localScale
            : new Vector3(localScale.x * parentTransform.lossyScale.x, localScale.y * parentTransform.lossyScale.y, localScale.z * parentTransform.lossyScale.z);

        internal float angle
        {
            get => (parentTransform?.angle ?? 0) + localAngle;
            set => localAngle = value - (parentTransform?.angle ?? 0);
        }

        public Quaternion rotation { get => Quaternion.Euler(0, 0, angle); set => angle = value.angle; }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                var s = parentTransform.lossyScale;
                var p = Vector2.Rotate(new Vector2(localPosition.x * s.x, localPosition.y * s.y), parentTransform.angle);
                return parentTransform.position + new Vector3(p.x, p.y, localPosition.z * s.z);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                var s = parentTransform.lossyScale;
                var d = value - parentTransform.position;
                var p = Vector2.Rotate(d, -parentTransform.angle);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class Renderer : Component
    {
        public Bounds bounds;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class ParticleSystem : Component { }

    public class TextMesh : Component
    {
        private string shown;
        public string text { get => shown; set { if (shown != value) Console.WriteLine(name + ": " + (shown = value)); } }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Any active camera will do. Unity looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        /// <summary>
        /// Pitch and volume are not used here; only the clip's name is printed.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Collider2D : Component
    {
        public bool enabled = true, isTrigger;
        internal Vector2 center => transform.position;
        internal virtual Vector2 Closest(Vector2 point) => center;
        internal virtual Vector2 extents => Vector2.zero;
        public Bounds bounds => new Bounds(transform.position, (Vector3)extents * 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius => radius * MathF.Max(MathF.Abs(transform.lossyScale.x), MathF.Abs(transform.lossyScale.y));
        internal override Vector2 extents => new Vector2(worldRadius, worldRadius);

        internal override Vector2 Closest(Vector2 point)
        {
            var d = point - center;
            return d.magnitude <= worldRadius ? point : center + d * (worldRadius / d.magnitude);
        }
    }

    /// <summary>Its box turns with its transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        private Vector2 half => new Vector2(size.x * MathF.Abs(transform.lossyScale.x), size.y * MathF.Abs(transform.lossyScale.y)) * 0.5f;

        internal override Vector2 extents
        {
            get
            {
                float r = transform.angle * MathF.PI / 180, c = MathF.Abs(MathF.Cos(r)), s = MathF.Abs(MathF.Sin(r));
                return new Vector2(c * half.x + s * half.y, s * half.x + c * half.y);
            }
        }

        internal override Vector2 Closest(Vector2 point)
        {
            var local = Vector2.Rotate(point - center, -transform.angle);
            var clamped = new Vector2(Math.Clamp(local.x, -half.x, half.x), Math.Clamp(local.y, -half.y, half.y));
            return center + Vector2.Rotate(clamped, transform.angle);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
    }

    /// <summary>Ints kept as key=value lines in PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, int> prefs;
        private static Dictionary<string, int> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();
        /// <summary>
        /// Nothing reaches the file before Save. Unity also writes the prefs when the application
        /// quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application { public static int targetFrameRate = -1; }
    public static class Input { public static bool GetMouseButtonDown(int button) => button == 0 && Engine.tap; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    /// <summary>
    /// A fixed step, 1/60 s unless targetFrameRate is set. Unity measures the real time of each
    /// frame.
    /// </summary>
    public static class Time { public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }

    /// <summary>The same seed at each launch, so a run repeats.</summary>
    public static class Random
    {
        internal static System.Random random = new System.Random(1);
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class HideInInspector : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    /// <summary>The player loop: one call of Frame, one frame.</summary>
    public static class Engine
    {
        internal static bool tap;
        public static float time;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Ends the running scene, so a new one starts as a new launch.</summary>
        public static void Unload()
        {
            foreach (var o in GameObject.all.ToList())
                Object.Destroy(o);
            touching.Clear();
            time = 0;
            Random.random = new System.Random(1);
        }

        private static List<MonoBehaviour> Live() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

        /// <summary>One frame; tapped: the mouse button goes down in it.</summary>
        public static void Frame(bool tapped = false)
        {
            tap = tapped;
            foreach (var b in Live().Where(b => !b.awoken))
                if (!b.destroyed) { b.awoken = true; b.Call("Awake"); }
            foreach (var b in Live().Where(b => b.awoken && !b.started))
                if (!b.destroyed) { b.started = true; b.Call("Start"); }
            foreach (var b in Live().Where(b => b.started))
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.Call("Update");
            // Physics runs here once per frame, after Update. Unity steps physics at a fixed rate
            // before Update.
            Physics();
            tap = false;
            time += Time.deltaTime;
        }

        /// <summary>Circles against circles and boxes; a pair that overlaps now and did not in the
        /// last frame calls OnCollisionEnter2D on both sides.</summary>
        private static void Physics()
        {
            // Triggers are left out entirely, so no OnTriggerEnter2D is ever sent, and no
            // Rigidbody2D is needed for a pair. Box against box is never tested. Only Enter is
            // sent, never Stay or Exit.
            var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders.OfType<CircleCollider2D>())
                foreach (var b in colliders)
                    if (a != b && !now.Contains((b, a)) && (b.Closest(a.center) - a.center).magnitude < a.worldRadius)
                        now.Add((a, b));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Collide(a, b);
                Collide(b, a);
            }
            touching = now;
        }

        private static void Collide(Collider2D self, Collider2D other)
        {
            if (!self.enabled || !other.enabled) return;
            var collision = new Collision2D { collider = other, gameObject = other.gameObject };
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                b.Call("OnCollisionEnter2D", collision);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string shown;
        public string text { get => shown; set { if (shown != value) Console.WriteLine(name + ": " + (shown = value)); } }
    }

    public class Image : Component { public Color color = new Color { r = 1, g = 1, b = 1, a = 1 }; }
    public class Button : Component { public Events.UnityEvent onClick = new Events.UnityEvent(); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

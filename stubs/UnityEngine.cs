// Stand-in for the Unity engine: the members of UnityEngine that the game's scripts, the example
// and the tests call, over one scene held in memory. Engine plays frames in place of the Unity
// player. It draws nothing and has no physics: a blast's trigger is delivered with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive { get { return !destroyed; } }

        private static bool Live(Object o)
        {
            return !ReferenceEquals(o, null) && o.Alive;
        }

        public static implicit operator bool(Object o) { return Live(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Live(a) || !Live(b)) return !Live(a) && !Live(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy((GameObject)original, true);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awake(copy);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject can be destroyed in this stub: a component fails the cast. Unity
            // instead removes just that component.
            Engine.destroys.Add(new KeyValuePair<GameObject, double>((GameObject)obj, Engine.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Components<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Components<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }
        public Transform transform { get; private set; }
        internal bool inScene;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Engine.objects.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// SetActive only changes a flag in this stub, and so does setting enabled. Unity also
        /// calls OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsSZArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            components.Add(c);
            // Awake runs as soon as the component is added to an in-scene object, even an inactive
            // one, in this stub. Unity waits until the object becomes active.
            if (inScene) Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public void SendMessage(string methodName, object value)
        {
            // A message that no script takes is dropped silently in this stub. Unity by default
            // logs an error.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal override bool Alive { get { return gameObject.Alive; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        internal Component CopyTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;
        internal List<Transform> children = new List<Transform>();
        private Transform mParent;

        /// <summary>
        /// World position is the parent's position plus the local offset in this stub, ignoring the
        /// parent's scale and rotation. Unity applies both.
        /// </summary>
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Translate adds the offset as given in this stub. Unity by default moves along the
        /// object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition = localPosition + translation; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Engine.time + time, frame = Engine.frame });
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Pending { owner = this, routine = routine });
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0f) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer { }
    public class MeshRenderer : Renderer { }
    public class TextMesh : Component { public string text; }
    public class Collider : Component { }
    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Engine.Components<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            // The one-shot object in this stub plays nothing and stays until the scene is cleared.
            // Unity plays the clip and destroys the object when the clip ends.
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            go.AddComponent<AudioSource>().clip = clip;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory in this stub. Unity saves them between runs.
        /// </summary>
        private static Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();
        public static int Range(int min, int max) { return rng.Next(min, max); }
        public static void InitState(int seed) { rng = new System.Random(seed); }
    }

    /// <summary>
    /// The frame loop of the stand-in, in place of the Unity player.
    /// </summary>
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Pending> coroutines = new List<Pending>();
        internal static List<KeyValuePair<GameObject, double>> destroys = new List<KeyValuePair<GameObject, double>>();
        internal static double time;
        internal static int frame;
        private const double Epsilon = 1e-4;

        /// <summary>A GameObject kept out of the scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => b.enabled && b.started).ToList())
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (Pending p in invokes.Where(Due).OrderBy(p => p.due).ToList())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            foreach (Pending p in coroutines.Where(Due).ToList())
            {
                coroutines.Remove(p);
                if (p.owner) Resume(p);
            }
            foreach (KeyValuePair<GameObject, double> d in destroys.Where(d => d.Value <= time + Epsilon).ToList())
            {
                destroys.Remove(d);
                Remove(d.Key);
            }
        }

        /// <summary>Empties the scene and drops all that is pending, as loading a new scene does.</summary>
        public static void Clear()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
        }

        private static bool Due(Pending p)
        {
            return p.frame < frame && p.due <= time + Epsilon;
        }

        internal static void Resume(Pending p)
        {
            if (!p.routine.MoveNext()) return;
            WaitForSeconds wait = p.routine.Current as WaitForSeconds;
            p.due = time + (wait == null ? 0f : wait.seconds);
            p.frame = frame;
            coroutines.Add(p);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy);
        }

        internal static IEnumerable<T> Components<T>()
        {
            return Live().SelectMany(g => g.components.OfType<T>());
        }

        internal static GameObject Copy(GameObject original, bool inScene)
        {
            GameObject copy = new GameObject(original.name, inScene);
            copy.tag = original.tag;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // Components are shallow copies in this stub, so a field pointing at the prefab or
                // one of its children still points there. Unity repoints such references at the
                // matching part of the copy.
                Component cc = c.CopyTo(copy);
                if (cc is MonoBehaviour) ((MonoBehaviour)cc).started = false;
                copy.components.Add(cc);
            }
            foreach (Transform child in original.transform)
            {
                GameObject cg = Copy(child.gameObject, inScene);
                cg.transform.parent = copy.transform;
                cg.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        internal static void Awake(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Call(c, "Awake");
            foreach (Transform child in go.transform) Awake(child.gameObject);
        }

        private static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform) Remove(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void Call(object target, string methodName, params object[] args)
        {
            if (!(target is MonoBehaviour)) return;
            MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}

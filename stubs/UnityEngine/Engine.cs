// Stand-in for the Unity engine: not Unity, only the scene, the objects and the frame loop that the
// game's scripts rely on. The host (example/) builds the scene and calls Engine.Step once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static bool quit;
        internal static double clock;
        internal static readonly List<MonoBehaviour> joining = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            clock += deltaTime;
            Input.NextFrame();
            behaviours.AddRange(joining);
            joining.Clear();
            foreach (var b in behaviours.ToList())
                if (b.Runs && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in behaviours.ToList())
                if (b.Runs) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.time <= clock).ToList())
                if (invokes.Contains(i))
                {
                    if (i.rate > 0) i.time += i.rate;
                    else invokes.Remove(i);
                    Send(i.target, i.method);
                }
            // Trigger events come here after Update and any invokes that are due, whereas Unity
            // sends them in its physics step before Update. Any collider counts, with no isTrigger
            // check, and OnTriggerStay and OnTriggerExit are never sent.
            Triggers();
            foreach (var b in behaviours.ToList())
                if (b.Runs) Send(b, "LateUpdate");
            foreach (var g in doomed)
            {
                scene.Remove(g);
                g.destroyed = true;
                behaviours.RemoveAll(b => b.gameObject == g);
            }
            doomed.Clear();
        }

        // OnTriggerEnter goes to both objects when two colliders, one with a Rigidbody, begin to overlap.
        static void Triggers()
        {
            var colliders = scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && Overlap(a.transform, b.transform) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Tell(a.gameObject, b);
                        Tell(b.gameObject, a);
                    }
                }
            touching = now;
        }

        static bool Overlap(Transform a, Transform b)
        {
            // Each object is treated as a box the size of its localScale, centred on its position,
            // with rotation ignored. Unity instead tests the collider's own shape.
            Vector3 d = a.position - b.position, s = a.localScale + b.localScale;
            return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
        }

        static void Tell(GameObject g, Collider other)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnTriggerEnter", other);
        }

        static void Send(MonoBehaviour b, string method, params object[] args) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }

    internal class Invocation
    {
        public MonoBehaviour target;
        public string method;
        public double time;
        public float rate;
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is Component c ? (bool)c.gameObject : o != null && !o.destroyed;

        /// <summary>
        /// This stub accepts only a GameObject, while Unity can also clone from a component. Each
        /// component here is a memberwise copy, so reference fields still point at the original's
        /// objects.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var from = original as GameObject;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = from.transform.localScale;
            foreach (var c in from.components) copy.Attach(c.Copy());
            return copy as T;
        }

        /// <summary>
        /// Only a whole GameObject can be destroyed here; Unity can also destroy a single
        /// component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly bool inScene;
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        // A prefab is made outside the scene: its scripts don't run and nothing finds it; Instantiate puts a copy in.
        public GameObject(string name = "New Game Object", bool prefab = false)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            inScene = !prefab;
            if (inScene) Engine.scene.Add(this);
        }

        /// <summary>
        /// Only this flag changes; unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            return Attach((Component)Activator.CreateInstance(type));
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (inScene && c is MonoBehaviour b)
            {
                b.started = false;
                Engine.joining.Add(b);
            }
            return c;
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.activeSelf && g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.activeSelf && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool Runs => enabled && gameObject.activeSelf && !gameObject.destroyed;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Invocation { target = this, method = methodName, time = Engine.clock + time, rate = repeatRate });

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Collider : Component { }

    public class TextMesh : Component { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color;
        /// <summary>
        /// In Unity this is the object's own RectTransform; here it is a separate one that belongs
        /// to no object.
        /// </summary>
        public RectTransform rectTransform = new RectTransform();
    }

    [RequireComponent(typeof(Image))]
    public class Button : Behaviour
    {
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

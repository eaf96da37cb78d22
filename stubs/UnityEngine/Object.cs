// Stand-in for the Unity engine, which is not rebuilt here: objects, components, their lifecycle
// and the frame loop that Unity runs itself, with only the members that the scripts, the example
// and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction is immediate here, so the object equals null at once; Unity delays it until
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                GameObject.live.Remove(go);
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            // Each component is a shallow field copy, its awoken and started flags included, so
            // clones of scripts that already woke get no Awake or Start, unlike Unity, which runs
            // them on every instantiated script.
            foreach (Component c in original.components)
                copy.Attach((Component)c.MemberwiseClone());
            return copy;
        }

        // There are no scene loads here, so there is nothing to keep.
        public static void DontDestroyOnLoad(Object target) { }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.live.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            live.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (activeSelf)
                Wake(c);
        }

        static void Wake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>
        /// Activation only runs a pending Awake; no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                components.ToList().ForEach(Wake);
        }

        // How the host delivers OnMouseDown and OnMouseUp.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName);
        }

        public static GameObject Find(string name) => live.FirstOrDefault(g => g.activeSelf && g.name == name.TrimStart('/'));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        static readonly List<Routine> routines = new List<Routine>();
        internal bool awoken, started;

        // The scripts' messages are private, so they are called by name, as Unity does.
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        public void StartCoroutine(IEnumerator routine) => Step(new Routine { owner = this, body = routine });

        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0f;
            if (!routines.Contains(r))
                routines.Add(r);
        }

        // The stand-in's own frame loop: Start where due, Update, then the coroutines that were
        // waiting when the frame began.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<Routine> waiting = routines.ToList();
            List<MonoBehaviour> active = GameObject.live.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in active)
            {
                if (!b.started && b != null)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in active)
            {
                if (b != null && b.gameObject.activeSelf)
                    b.Call("Update");
            }
            foreach (Routine r in waiting)
            {
                // Only a destroyed owner ends a coroutine here; Unity also stops a script's
                // coroutines when its object is deactivated.
                if (r.owner == null)
                    routines.Remove(r);
                else if ((r.wait -= deltaTime) <= 1e-4f)
                    Step(r);
            }
        }
    }
}

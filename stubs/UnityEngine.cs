// Stand-in for the Unity engine (UnityEngine), which can't be had here. It is not the engine rebuilt: only the
// scene objects, components and frame loop that the game's scripts call, with Engine as the host's handle on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Clones the whole hierarchy with its components; references inside it point at the clone's own parts.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned in this stub: any other original leaves source null
            // and the copy throws, unlike Unity, which clones a component's whole GameObject and
            // returns the copied component.
            var source = original as GameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(source, copies);
            foreach (Component copy in copies.Values.OfType<Component>())
                for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(copy) is Object part && copies.TryGetValue(part, out Object partCopy))
                            field.SetValue(copy, partCopy);
            clone.name = source.name + "(Clone)";
            clone.transform.position = source.transform.position;
            if (Engine.playing)
                Engine.Awaken(clone.transform);
            return clone as T;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                var part = (Component)component.MemberwiseClone();
                part.gameObject = copy;
                if (part is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(part);
                copies[component] = part;
            }
            foreach (Transform child in source.transform)
            {
                Transform childCopy = Copy(child.gameObject, copies).transform;
                childCopy.SetParent(copy.transform);
                childCopy.localPosition = child.localPosition;
                childCopy.localScale = child.localScale;
                childCopy.localEulerAngles = child.localEulerAngles;
            }
            return copy;
        }

        public static void DestroyImmediate(Object obj)
        {
            // Only a GameObject can be destroyed in this stub, since a component fails this cast,
            // unlike Unity, which removes just that component from its object.
            var gameObject = (GameObject)obj;
            gameObject.transform.Siblings.Remove(gameObject.transform);
            MarkDestroyed(gameObject);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            // No OnDisable or OnDestroy message is sent to the destroyed behaviours in this stub,
            // unlike Unity, which sends them to behaviours that have been active.
            gameObject.destroyed = gameObject.transform.destroyed = true;
            gameObject.components.ForEach(component => component.destroyed = true);
            foreach (Transform child in gameObject.transform)
                MarkDestroyed(child.gameObject);
        }

        /// <summary>The first one on an active object of the running scene.</summary>
        public static T FindObjectOfType<T>() where T : Object => Engine.Active<Component>().OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(transform);
        }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes in this stub: no Awake, OnEnable or OnDisable runs at once as in
        /// Unity. A behaviour not yet woken is woken on the next Engine.Frame, and the object's
        /// coroutines end only when they are next due to step, not at once as in Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (Engine.playing && activeInHierarchy && component is MonoBehaviour behaviour)
                Engine.Awaken(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>By name, among the active objects of the running scene at any depth.</summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(found => found.name == name);

        /// <summary>
        /// A tag that no active object has gives null in this stub, unlike Unity, which throws for
        /// a tag not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Objects().FirstOrDefault(found => found.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Position and scale only: rotation is not modelled.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        internal List<Transform> Siblings => parentTransform is null ? Engine.roots : parentTransform.children;

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            // Only the world position is kept in this stub: localScale stays as it was, so the
            // world scale changes under a scaled parent, unlike Unity, which also keeps the world
            // scale.
            Vector3 world = position;
            Siblings.Remove(this);
            parentTransform = newParent;
            Siblings.Add(this);
            position = world;
        }

        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        /// <summary>
        /// The direction comes back unchanged in this stub, as Unity gives it only for a transform
        /// with no rotation.
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction) => direction;

        /// <summary>All children, inactive ones too.</summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so setting it sends no OnEnable or OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(coroutine => coroutine.routine == routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        object wait;
        float until;
        int frame;

        internal bool AtEndOfFrame => wait is WaitForEndOfFrame;

        /// <summary>Another frame has come and what it waits for is over; at the end of a frame for WaitForEndOfFrame.</summary>
        internal bool Ready => AtEndOfFrame || frame < Engine.frame && (wait is WaitForSeconds ? Time.time >= until : !(wait is WWW www && !www.isDone));

        internal void Step()
        {
            frame = Engine.frame;
            try
            {
                if (owner == null || !owner.gameObject.activeInHierarchy || !routine.MoveNext())
                {
                    Engine.coroutines.Remove(this);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                Engine.coroutines.Remove(this);
                return;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds seconds)
                until = Time.time + seconds.seconds;
        }
    }

    /// <summary>
    /// The engine's part, driven by the host (the start program, the tests): the running scene and its frame loop.
    /// </summary>
    public static class Engine
    {
        public const float frameTime = 1 / 60f;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool playing;
        internal static int frame;
        internal static string sceneName;

        /// <summary>Ends the running scene and opens an empty one of that name, not yet playing.</summary>
        public static void Load(string name)
        {
            roots.ToList().ForEach(root => Object.DestroyImmediate(root.gameObject));
            coroutines.Clear();
            playing = false;
            sceneName = name;
            Time.time = 0;
        }

        /// <summary>Enters play: Awake, then OnEnable, on every component of the active objects.</summary>
        public static void Play()
        {
            playing = true;
            roots.ToList().ForEach(Awaken);
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / frameTime); frames > 0; frames--)
                Frame();
        }

        public static void Frame()
        {
            if (!playing)
                return;
            frame++;
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            roots.ToList().ForEach(Awaken);
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                    if (!behaviour.started && behaviour.awoken && Live(behaviour))
                    {
                        behaviour.started = more = true;
                        if (Send(behaviour, "Start") is IEnumerator routine)
                            behaviour.StartCoroutine(routine);
                    }
            }
            Send("Update");
            Resume(false);
            Send("LateUpdate");
            Resume(true);
            Input.keyDown = null;
            Input.mouseButtonDown = Input.mouseButtonUp = false;
        }

        internal static void Awaken(Transform root) => Active<MonoBehaviour>(root).ForEach(Awaken);

        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
                return;
            behaviour.awoken = true;
            Send(behaviour, "Awake");
            if (behaviour.enabled)
                Send(behaviour, "OnEnable");
        }

        static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                if (behaviour.started && Live(behaviour))
                    Send(behaviour, message);
        }

        static object Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                return method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
                if (coroutines.Contains(coroutine) && coroutine.AtEndOfFrame == endOfFrame && coroutine.Ready)
                    coroutine.Step();
        }

        /// <summary>The active objects, at any depth, of the scene or of one hierarchy in it.</summary>
        internal static List<GameObject> Objects(Transform root = null)
        {
            var found = new List<GameObject>();
            void Visit(Transform transform)
            {
                if (!transform.gameObject.activeSelf)
                    return;
                found.Add(transform.gameObject);
                transform.children.ForEach(Visit);
            }
            if (root is null)
                roots.ToList().ForEach(Visit);
            else if (root.gameObject.activeInHierarchy)
                Visit(root);
            return found;
        }

        internal static List<T> Active<T>(Transform root = null) => Objects(root).SelectMany(found => found.components.OfType<T>()).ToList();
    }
}

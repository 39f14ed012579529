// Stand-in for the game engine (UnityEngine), not the engine: the object model that the game's
// scripts call (objects, components, hierarchy, activation and messages), nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Carried out at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // The cast makes destroying a component throw InvalidCastException here, while Unity's
            // Destroy also removes a single component; only whole game objects are queued.
            Engine.doomed.Add((GameObject)obj);
        }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(false);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;

            foreach (Component component in original.components.Skip(1))
            {
                // MemberwiseClone copies fields shallowly, so references to objects inside the
                // original hierarchy, and any lists, still point at the original's, whereas
                // Unity's Instantiate gives the clone its own copies and remaps references within
                // the cloned hierarchy.
                copy.components.Add(component.CloneTo(copy));
            }

            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }

            copy.SetActive(original.activeSelf);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        private bool _activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Becoming active in the hierarchy wakes and enables the behaviours below, in hierarchy
        /// order; becoming inactive stops their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            _activeSelf = value;

            if (wasActive == activeInHierarchy)
            {
                return;
            }

            foreach (GameObject go in Hierarchy().ToArray())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    // Going inactive only stops coroutines; Unity would also send OnDisable to
                    // each enabled behaviour, which never happens in this stub.
                    if (!value)
                    {
                        Engine.StopCoroutines(behaviour);
                    }
                    else if (go.activeInHierarchy)
                    {
                        behaviour.Enable();
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);

            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.Enable();
            }

            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        /// <summary>
        /// The object itself first, then its children depth-first in the order they were parented.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Hierarchy().Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;

            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Hierarchy())
                {
                    yield return go;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual Component CloneTo(GameObject go)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            return copy;
        }
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Awake, OnEnable, Start and Update are found by name, private ones included.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awake;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }

            if (gameObject.activeInHierarchy)
            {
                Send("OnEnable");
            }
        }

        internal void Send(string message)
        {
            var key = (GetType(), message);

            if (!_messages.TryGetValue(key, out MethodInfo method))
            {
                method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                _messages[key] = method;
            }

            if (method != null)
            {
                ((Action)method.CreateDelegate(typeof(Action), this))();
            }
        }

        internal override Component CloneTo(GameObject go)
        {
            var copy = (MonoBehaviour)base.CloneTo(go);
            copy.awake = false;
            copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// Position and scale only; there is no rotation here.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Scale(value - parent.position, parent.lossyScale.Inverse()); }
        }

        private Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent == null)
            {
                Engine.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }

            // The local position is kept as it was, so the world position shifts with the new
            // parent; Unity's SetParent(Transform) keeps the world position instead.
            parent = newParent;

            if (parent == null)
            {
                Engine.roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
        }
    }
}

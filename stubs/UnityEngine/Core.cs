// Stand-in for the Unity engine: objects, components, transforms and coroutines, with only the
// members the game's scripts call. Not Unity's code; it follows Unity's documented behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (!(bool)a || !(bool)b)
                return !(bool)a && !(bool)b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// The original is cast to GameObject, so passing a component throws InvalidCastException,
        /// and the rotation is ignored; Unity clones a component's whole object, returns the
        /// component's copy and applies the rotation.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.transform.position = position;
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        /// <summary>Host use: an object kept out of the scene, like a prefab asset.</summary>
        public GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            if (inScene)
                Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour mb)
                Engine.Register(mb);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject o in Engine.objects)
                if (o.name == name && !o.destroyed)
                    return o;
            return null;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""));
            copy.transform.position = transform.position;
            foreach (Component c in components)
            {
                if (c is Transform)
                    continue;
                Component cc = c.CloneFor(copy);
                copy.components.Add(cc);
                if (cc is MonoBehaviour mb)
                    Engine.Register(mb);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        private Vector3 pos;
        private Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return pos; }
            set
            {
                Vector3 delta = value - pos;
                pos = value;
                foreach (Transform child in children)
                    child.position = child.position + delta;
            }
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            if (path.StartsWith("/"))
            {
                string[] parts = path.Substring(1).Split('/', 2);
                GameObject root = Engine.objects.Find(o => o.name == parts[0] && o.transform.parent == null && !o.destroyed);
                return root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            }
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part && !c.gameObject.destroyed);
                if (t == null)
                    return null;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneFor(owner);
            c.started = false;
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal Func<bool> waitingFor = () => true;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Runs the routine to its next yield and decides when it may go on.</summary>
        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); more = false; }
            if (!more)
            {
                done = true;
                return;
            }
            object y = routine.Current;
            int frame = Engine.frameCount;
            if (y is WaitForSeconds w)
            {
                float until = Time.time + w.seconds;
                waitingFor = () => Time.time >= until - 1e-4f;
            }
            else if (y is Coroutine c)
                waitingFor = () => c.done && Engine.frameCount > frame;
            else if (y is WWW www)
                waitingFor = () => www.isDone && Engine.frameCount > frame;
            else
                waitingFor = () => Engine.frameCount > frame;
        }
    }
}

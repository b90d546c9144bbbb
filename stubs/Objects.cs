// Stand-in for the game engine (not the real engine): objects, components and the transform
// hierarchy. The frame loop that calls the scripts is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        internal readonly int id = ++next_id;
        /// <summary>
        /// Members of a destroyed object stay readable and writable in this stub, while Unity
        /// throws a MissingReferenceException on most of them.
        /// </summary>
        internal bool is_destroyed;
        string object_name = "";
        public virtual string name { get { return object_name; } set { object_name = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = (object)a == null || a.is_destroyed;
            bool b_null = (object)b == null || b.is_destroyed;
            return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// This compares references only, so a destroyed object's Equals(null) is false here, while
        /// Unity's Equals, like its operator, treats a destroyed object as null.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { Engine.destroy_queue.Add(obj); }

        /// <summary>The object's root survives scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // An Object that is neither a GameObject nor a component fails the cast and throws
            // here, while Unity accepts any Object.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.dont_destroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Cloning anything other than a GameObject or a component throws at this cast, while
            // Unity can instantiate other objects such as textures.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Engine.Clone(source);
            if (original is GameObject)
            {
                return (T)(Object)copy;
            }
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        /// <summary>The first component of type T on an active object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true;
        internal bool dont_destroy;
        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted, while Unity throws when the tag has not been defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        /// <summary>A new root object, active; RectTransform among the types makes it its transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddRaw(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            Engine.objects.Add(this);
            Engine.roots.Add(transform);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf { get { return active_self; } }
        public bool activeInHierarchy
        {
            get { return active_self && !is_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Turning on wakes what had not woken yet; turning off stops the coroutines below.</summary>
        public void SetActive(bool value)
        {
            if (active_self != value)
            {
                active_self = value;
                Engine.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>On an active object the new component's Awake runs before this returns.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = AddRaw(componentType);
            if (activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        internal Component AddRaw(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.is_destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name)
        {
            // Only whole names match here, while Unity reads a name containing '/' as a path
            // through the hierarchy.
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the named method on every script of an active object, enabled or not.</summary>
        public void SendMessage(string methodName)
        {
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        Engine.Send(c, methodName, null);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive))
            {
                found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        /// <summary>This object first, then its children depth first; inactive ones only when asked.</summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(transform, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (type.IsInstanceOfType(c) && !c.is_destroyed)
                {
                    found.Add(c);
                }
            }
            foreach (Transform child in t.children)
            {
                Collect(child, type, includeInactive, found);
            }
        }
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;
        public bool enabled { get { return is_enabled; } set { is_enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resume_time;
        internal int frame_stepped;
        internal bool stopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parent_tf;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parent_tf; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, while Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        internal List<Transform> Siblings() { return parent_tf != null ? parent_tf.children : Engine.roots; }
        public int GetSiblingIndex() { return Siblings().IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings();
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Keeping the world position also keeps the world rotation and scale; the same
        /// parent again changes nothing.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parent_tf)
            {
                return;
            }
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            Vector3 world_scale = lossyScale;
            Siblings().Remove(this);
            parent_tf = p;
            Siblings().Add(this);
            if (worldPositionStays)
            {
                position = world_position;
                rotation = world_rotation;
                localScale = p == null ? world_scale : Divide(world_scale, p.lossyScale);
            }
            Engine.Refresh(gameObject);
        }

        public Vector3 position
        {
            get { return parent_tf == null ? localPosition : parent_tf.TransformPoint(localPosition); }
            set { localPosition = parent_tf == null ? value : parent_tf.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parent_tf == null ? localRotation : parent_tf.rotation * localRotation; }
            set { localRotation = parent_tf == null ? value : Quaternion.Inverse(parent_tf.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parent_tf == null ? localScale : Vector3.Scale(parent_tf.lossyScale, localScale); }
        }
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent_tf == null ? local : parent_tf.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parent_tf == null ? point : parent_tf.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
        }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        }
        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    /// <summary>A UI transform: its rect is sizeDelta placed around the pivot.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect
        {
            // Anchors are ignored, so the rect is always sizeDelta around the pivot, while Unity's
            // rect matches sizeDelta only when the anchors meet at one point.
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is dropped, so AddComponent never adds it, unlike Unity, which adds
        /// the required component along with the one that asks for it.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

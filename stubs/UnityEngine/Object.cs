// Stand-in of the Unity engine, which is not rebuilt: scene objects, components and their life
// cycle, with only the members that the game's scripts, the example and the tests call.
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

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Unlike Unity, which also clones a component's object and returns the copied
            // component, this stub casts the original to GameObject, so passing a component throws
            // InvalidCastException; the clone also keeps the original's name, where Unity appends
            // "(Clone)".
            GameObject clone = ((GameObject)(Object)original).Clone();
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.Wake();
            return (T)(Object)clone;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Player.destroyQueue.Add((GameObject)obj);
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            Type transformType = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Attach(transformType);
            foreach (Type type in components.Where(c => c != transformType))
                AddComponent(type);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable is sent here: turning an object on only runs
            // Awake for components not yet awoken, and turning it off changes nothing but the
            // flag.
            active = value;
            Wake();
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            return all.FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, parts, parts.Length - 1));
        }

        static bool Matches(Transform t, string[] parts, int i) => t != null && t.name == parts[i] && (i == 0 || Matches(t.parent, parts, i - 1));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            Component component = Attach(type);
            if (activeInHierarchy)
                (component as MonoBehaviour)?.Wake();
            return component;
        }

        Component Attach(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        // Awake for every component that has come active for the first time.
        internal void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Wake();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Wake();
        }

        internal GameObject Clone()
        {
            GameObject clone = new GameObject(name) { active = active, components = new List<Component>() };
            foreach (Component component in components)
            {
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
                if (component == transform)
                    clone.transform = (Transform)copy;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone().transform.SetParent(clone.transform, false);
            return clone;
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            transform.SetParent(null);
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                    behaviour.Send("OnDestroy");
                component.destroyed = true;
            }
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// For an object with no parent Unity gives its index among the scene's root objects; this
        /// stub always gives 0.
        /// </summary>
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        // No parent scale or rotation moves a child: its world position is its parent's plus its own.
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        // Finds inactive children too.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                if ((found = found.children.FirstOrDefault(c => c.name == part)) == null)
                    return null;
            return found;
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Unlike Unity, which places the rect by the pivot and sizes it from sizeDelta and the
        /// anchors together, this stub always centres it on the origin and takes sizeDelta as its
        /// full size; sizeDelta (100, 40) gives x -50, y -20, width 100, height 40.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Player.behaviours.Add(this);
            Send("Awake");
        }

        // Calls the script's own method of that name, as the engine's messages do.
        internal object Send(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                    return info.Invoke(this, null);
            }
            return null;
        }

        public void StartCoroutine(string methodName) => StartCoroutine(methodName, (IEnumerator)Send(methodName));

        void StartCoroutine(string methodName, IEnumerator body)
        {
            Routine routine = new Routine { owner = this, name = methodName, body = body };
            Player.routines.Add(routine);
            routine.Step();
        }

        public void StopCoroutine(string methodName) => Player.routines.RemoveAll(r => r.owner == this && r.name == methodName);

        public void Invoke(string methodName, float time) => StartCoroutine(null, Delay(methodName, time));

        IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }

        public static void print(object message) => Debug.Log(message);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    internal class Routine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator body;
        internal double resumeAt;
        internal int frame;

        internal void Step()
        {
            frame = Player.frame;
            if (!body.MoveNext())
                Player.routines.Remove(this);
            else
                resumeAt = Player.time + (body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum Space { World, Self }

    public class Object
    {
        private static int itsNextId;

        internal int itsId = ++itsNextId;
        internal bool itsDestroyed;
        private string itsName = "";

        public virtual string name
        {
            get { return itsName; }
            set { itsName = value ?? ""; }
        }

        internal bool IsAlive
        {
            get { return !itsDestroyed; }
        }

        // A destroyed object and an unset reference both test false, as in the engine.
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.itsDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.itsDestroyed;
            bool yNull = ReferenceEquals(y, null) || y.itsDestroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && !this);
        }

        public override int GetHashCode()
        {
            return itsId;
        }

        public override string ToString()
        {
            // This gives the short type name, as in "Cube (Transform)". Unity's own ToString gives
            // the namespaced name, as in "Cube (UnityEngine.Transform)".
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.MarkDestroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are gathered. Asking for GameObject therefore gives an empty array
            // here, whereas Unity returns the active game objects.
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.itsComponents)
                    if (type.IsInstanceOfType(c) && c.IsAlive)
                        found.Add(c);
            }
            // The array has the element type asked for, so callers can cast it to X[].
            Array result = Array.CreateInstance(type, found.Count);
            for (int n = 0; n < found.Count; n++)
                result.SetValue(found[n], n);
            return (Object[])result;
        }

        internal Object CloneObject()
        {
            Object clone = (Object)MemberwiseClone();
            clone.itsId = ++itsNextId;
            clone.itsDestroyed = false;
            return clone;
        }
    }

    public class Component : Object
    {
        internal GameObject itsGameObject;
        internal bool itsAwoken;

        public GameObject gameObject
        {
            get { return itsGameObject; }
        }

        public Transform transform
        {
            get { return itsGameObject.transform; }
        }

        public string tag
        {
            get { return itsGameObject.tag; }
        }

        public override string name
        {
            get { return itsGameObject.name; }
            set { itsGameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return itsGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return itsGameObject.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return itsGameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return itsGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            itsGameObject.CollectInChildren(t, includeInactive, found);
            Array result = Array.CreateInstance(t, found.Count);
            for (int n = 0; n < found.Count; n++)
                result.SetValue(found[n], n);
            return (Component[])result;
        }

        public void SendMessage(string methodName)
        {
            itsGameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            itsGameObject.SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            itsGameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            itsGameObject.BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            itsGameObject.BroadcastMessage(methodName, parameter, options);
        }

        // Hooks for the stand-in's own subsystems (physics, particles, sound).
        internal virtual void Attached() { }
        internal virtual void Detached() { }
        internal virtual void Cloned(Func<Object, Object> remap) { }
    }

    public class Behaviour : Component
    {
        private bool itsEnabled = true;

        public bool enabled
        {
            get { return itsEnabled; }
            // The setter only stores the flag. In Unity, changing enabled on a behaviour calls its
            // OnEnable or OnDisable.
            set { itsEnabled = value; }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> itsComponents = new List<Component>();
        internal Transform itsTransform;
        internal bool itsActiveSelf = true;
        private string itsTag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            itsTransform = new Transform();
            itsTransform.itsGameObject = this;
            itsComponents.Add(itsTransform);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform
        {
            get { return itsTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept here. Unity accepts only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return itsTag; }
            // Any string is accepted here. Unity throws when the tag is not defined in its tag
            // list.
            set { itsTag = value; }
        }

        public bool activeSelf
        {
            get { return itsActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = itsTransform; t != null; t = t.itsParent)
                    if (!t.itsGameObject.itsActiveSelf)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (itsActiveSelf == value)
                return;
            itsActiveSelf = value;
            if (value && activeInHierarchy)
                Engine.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy)
                Engine.AwakeComponent(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.itsGameObject = this;
            itsComponents.Add(c);
            c.Attached();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in itsComponents)
                if (c is T t && c.IsAlive)
                    return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in itsComponents)
                if (type.IsInstanceOfType(c) && c.IsAlive)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in itsComponents)
                if (c is T t && c.IsAlive)
                    found.Add(t);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, found);
            T[] result = new T[found.Count];
            for (int n = 0; n < found.Count; n++)
                result[n] = (T)(object)found[n];
            return result;
        }

        internal void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!IsAlive || (!includeInactive && !activeInHierarchy))
                return;
            foreach (Component c in itsComponents)
                if (type.IsInstanceOfType(c) && c.IsAlive)
                    found.Add(c);
            foreach (Transform child in itsTransform.itsChildren)
                child.itsGameObject.CollectInChildren(type, includeInactive, found);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Host.Report("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Host.Report("BroadcastMessage " + methodName + " has no receiver!");
        }

        private bool Broadcast(string methodName, object parameter)
        {
            if (!IsAlive || !activeInHierarchy)
                return false;
            bool received = Messages.Send(this, methodName, parameter);
            foreach (Transform child in itsTransform.itsChildren.ToArray())
                received |= child.itsGameObject.Broadcast(methodName, parameter);
            return received;
        }

        public static GameObject Find(string name)
        {
            // This matches the whole name only. Unity's Find also takes a path such as
            // "Parent/Child" to reach a child.
            foreach (GameObject go in Engine.LiveObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject go in Engine.LiveObjects())
                if (go.itsTag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.itsTag == tag && go.activeInHierarchy)
                    found.Add(go);
            return found.ToArray();
        }
    }
}

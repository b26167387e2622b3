// Stand-in for the Unity engine: Instantiate, a deep copy of a hierarchy into fresh components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> itsSerialized = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, null, map);
            clone.name = source.name + "(Clone)";
            clone.itsTransform.position = position ?? source.itsTransform.position;
            clone.itsTransform.rotation = rotation ?? source.itsTransform.rotation;
            clone.itsTransform.localScale = source.itsTransform.lossyScale;
            Func<Object, Object> remap = o => o != null && map.TryGetValue(o, out Object c) ? c : o;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is MonoBehaviour)
                    CopySerialized((Component)pair.Key, (Component)pair.Value, remap);
                else if (pair.Value is Component c && !(c is Transform))
                    c.Cloned(remap);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component c && !(c is Transform))
                    c.Attached();
            if (clone.activeInHierarchy)
                Engine.AwakeHierarchy(clone);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.tag = source.tag;
            go.itsActiveSelf = source.itsActiveSelf;
            map[source] = go;
            map[source.itsTransform] = go.itsTransform;
            if (parent != null)
            {
                go.itsTransform.itsParent = parent;
                parent.itsChildren.Add(go.itsTransform);
            }
            go.itsTransform.CopyPose(source.itsTransform);
            foreach (Component c in source.itsComponents)
            {
                if (c is Transform || !c.IsAlive)
                    continue;
                Component copy;
                if (c is MonoBehaviour)
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                else
                    copy = (Component)c.CloneObject();
                copy.itsGameObject = go;
                copy.itsAwoken = false;
                if (copy is MonoBehaviour mb)
                {
                    mb.itsStarted = false;
                    if (c is Behaviour b)
                        mb.enabled = b.enabled;
                }
                go.itsComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.itsTransform.itsChildren)
                if (child.IsAlive)
                    CopyTree(child.itsGameObject, go.itsTransform, map);
            return go;
        }

        // Public fields that are neither static nor NonSerialized, as the engine serializes them.
        private static FieldInfo[] Serialized(Type type)
        {
            if (!itsSerialized.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                // Private fields marked SerializeField are skipped, so on a clone they keep their
                // constructor defaults, unlike Unity, which copies them too.
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
#pragma warning disable SYSLIB0050
                        if (!f.IsNotSerialized && !f.IsInitOnly)
#pragma warning restore SYSLIB0050
                            list.Add(f);
                fields = list.ToArray();
                itsSerialized[type] = fields;
            }
            return fields;
        }

        private static void CopySerialized(Component from, Component to, Func<Object, Object> remap)
        {
            foreach (FieldInfo f in Serialized(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), remap));
        }

        internal static object CopyValue(object value, Func<Object, Object> remap)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return remap(o);
                case GUIStyle style:
                    return new GUIStyle(style);
                case Array array:
                    Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int n = 0; n < array.Length; n++)
                        copy.SetValue(CopyValue(array.GetValue(n), remap), n);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        listCopy.Add(CopyValue(item, remap));
                    return listCopy;
                // Any other value passes through unchanged, so a field holding an instance of a
                // Serializable class ends up shared by the original and the clone, whereas Unity
                // gives the clone its own copy.
                default:
                    return value;
            }
        }
    }
}

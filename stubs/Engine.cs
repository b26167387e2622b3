// Stand-in for the Unity engine: the frame loop, message dispatch by name, destruction and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s of game time and runs exactly one FixedUpdate, unlike
        /// Unity, where frame time follows the clock and a frame may run none or several.
        /// </summary>
        internal const float itsDeltaTime = 0.02f;

        internal static readonly List<GameObject> itsObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> itsBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> itsCoroutines = new List<Coroutine>();
        private static readonly List<Object> itsDoomed = new List<Object>();
        internal static int itsFrameCount;
        internal static double itsTime;
        internal static bool itsInFixedStep;
        internal static string itsPendingScene;

        internal static void Register(GameObject go)
        {
            itsObjects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int n = 0; n < itsObjects.Count; n++)
                if (itsObjects[n].IsAlive)
                    yield return itsObjects[n];
        }

        // Awake runs once, when the component's object is first active in the hierarchy.
        internal static void AwakeComponent(Component c)
        {
            if (c.itsAwoken || !c.IsAlive)
                return;
            c.itsAwoken = true;
            if (c is MonoBehaviour mb)
            {
                itsBehaviours.Add(mb);
                Messages.Call(mb, Messages.For(mb.GetType()).Awake);
            }
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.IsAlive || !go.itsActiveSelf)
                return;
            foreach (Component c in go.itsComponents.ToArray())
                AwakeComponent(c);
            foreach (Transform child in go.itsTransform.itsChildren.ToArray())
                AwakeHierarchy(child.itsGameObject);
        }

        internal static void MarkDestroy(Object obj)
        {
            if (!itsDoomed.Contains(obj))
                itsDoomed.Add(obj);
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb.IsAlive && mb.itsAwoken && mb.itsGameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            MonoBehaviour[] snapshot = itsBehaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb.itsStarted || !Runs(mb))
                    continue;
                mb.itsStarted = true;
                MethodInfo start = Messages.For(mb.GetType()).Start;
                if (start == null)
                    continue;
                object result = Messages.Call(mb, start);
                if (result is IEnumerator routine)
                    mb.StartCoroutine(routine);
            }
        }

        private static void RunMessage(Func<Messages.Table, MethodInfo> which)
        {
            MonoBehaviour[] snapshot = itsBehaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.itsStarted || !Runs(mb))
                    continue;
                MethodInfo m = which(Messages.For(mb.GetType()));
                if (m != null)
                    Messages.Call(mb, m);
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            Coroutine[] snapshot = itsCoroutines.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (!c.itsFinished && !c.itsOwner)
                    c.itsFinished = true;
                if (c.Ready(endOfFrame))
                    c.Step();
            }
            itsCoroutines.RemoveAll(c => c.itsFinished);
        }

        // One frame: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, the engine's
        // own per-frame work, OnGUI, end-of-frame coroutines, destruction and a pending scene load.
        internal static void Step()
        {
            if (itsFrameCount > 0)
                itsTime = itsFrameCount * (double)itsDeltaTime;
            Input.BeginFrame();
            RunStarts();
            itsInFixedStep = true;
            RunMessage(t => t.FixedUpdate);
            Simulation.FixedStep();
            itsInFixedStep = false;
            RunStarts();
            RunMessage(t => t.Update);
            RunCoroutines(false);
            RunMessage(t => t.LateUpdate);
            Simulation.FrameStep();
            GUI.RunFrame(itsBehaviours);
            RunCoroutines(true);
            DestroyDoomed();
            if (itsPendingScene != null)
            {
                string scene = itsPendingScene;
                itsPendingScene = null;
                SceneManagement.SceneManager.Build(scene);
            }
            itsFrameCount++;
        }

        internal static void DestroyDoomed()
        {
            while (itsDoomed.Count > 0)
            {
                Object[] batch = itsDoomed.ToArray();
                itsDoomed.Clear();
                foreach (Object obj in batch)
                {
                    if (obj is GameObject go)
                        DestroyGameObject(go);
                    else if (obj is Component c && !(obj is Transform))
                        DestroyComponent(c);
                    else if (!(obj is Transform))
                        obj.itsDestroyed = true;
                }
            }
            itsObjects.RemoveAll(go => go.itsDestroyed);
            itsBehaviours.RemoveAll(mb => mb.itsDestroyed);
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.itsDestroyed)
                return;
            foreach (Transform child in go.itsTransform.itsChildren.ToArray())
                DestroyGameObject(child.itsGameObject);
            foreach (Component c in go.itsComponents.ToArray())
                DestroyComponent(c);
            go.itsDestroyed = true;
            Transform parent = go.itsTransform.itsParent;
            if (parent != null)
                parent.itsChildren.Remove(go.itsTransform);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.itsDestroyed)
                return;
            if (c is MonoBehaviour mb && mb.itsAwoken)
                Messages.Call(mb, Messages.For(mb.GetType()).OnDestroy);
            c.itsDestroyed = true;
            c.Detached();
            if (!(c is Transform))
                c.itsGameObject.itsComponents.Remove(c);
        }

        // Every object of the scene goes; static fields of the game's classes stay.
        internal static void ClearScene()
        {
            // Roots marked DontDestroyOnLoad go too, unlike Unity, which keeps them over a scene
            // load.
            foreach (GameObject go in itsObjects.ToArray())
                if (go.IsAlive && go.itsTransform.itsParent == null)
                    MarkDestroy(go);
            DestroyDoomed();
            itsCoroutines.Clear();
            Simulation.Clear();
        }
    }

    // Message methods are found by name, public or private, the most derived declaration first.
    internal static class Messages
    {
        internal sealed class Table
        {
            internal MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDestroy;
        }

        private static readonly Dictionary<Type, Table> itsTables = new Dictionary<Type, Table>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> itsMethods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static Table For(Type type)
        {
            if (!itsTables.TryGetValue(type, out Table t))
            {
                t = new Table
                {
                    Awake = Find(type, "Awake", 0),
                    Start = Find(type, "Start", 0),
                    Update = Find(type, "Update", 0),
                    FixedUpdate = Find(type, "FixedUpdate", 0),
                    LateUpdate = Find(type, "LateUpdate", 0),
                    OnGUI = Find(type, "OnGUI", 0),
                    OnDestroy = Find(type, "OnDestroy", 0),
                };
                itsTables[type] = t;
            }
            return t;
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (itsMethods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            itsMethods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour target, MethodInfo method, params object[] args)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException ?? e);
                return null;
            }
        }

        // Calls the named method on every script of the object; a handler that returns an
        // IEnumerator runs as a coroutine of its script.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.itsComponents.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.IsAlive)
                    continue;
                MethodInfo m = value != null ? Find(mb.GetType(), name, 1) : null;
                object result;
                if (m != null)
                    result = Call(mb, m, value);
                else
                {
                    m = Find(mb.GetType(), name, 0);
                    if (m == null && value == null)
                        m = Find(mb.GetType(), name, 1);
                    if (m == null)
                        continue;
                    result = m.GetParameters().Length == 1 ? Call(mb, m, new object[] { null }) : Call(mb, m);
                }
                received = true;
                if (result is IEnumerator routine)
                    mb.StartCoroutine(routine);
            }
            return received;
        }
    }
}

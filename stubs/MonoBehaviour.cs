// Stand-in for the Unity engine: MonoBehaviour, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool itsStarted;
        internal int itsGuiDepth;

        public bool useGUILayout { get; set; }

        /// <summary>
        /// This stub starts the routine even when the object is inactive. Unity refuses in that
        /// case and logs that the game object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.itsCoroutines.Add(c);
            c.Step();
            return c;
        }

        public static void print(object message)
        {
            Host.Report(message == null ? "Null" : message.ToString());
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float itsSeconds;

        public WaitForSeconds(float seconds)
        {
            itsSeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour itsOwner;
        private readonly Stack<IEnumerator> itsRoutines = new Stack<IEnumerator>();
        internal bool itsFinished;
        private int itsResumeFrame;
        private double itsResumeTime;
        internal bool itsAtEndOfFrame;
        private Coroutine itsWaitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            itsOwner = owner;
            itsRoutines.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (itsFinished || itsAtEndOfFrame != endOfFrame)
                return false;
            if (itsWaitingOn != null)
                return itsWaitingOn.itsFinished;
            return itsResumeFrame <= Time.frameCount && itsResumeTime <= Engine.itsTime + 1e-6;
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            itsWaitingOn = null;
            itsAtEndOfFrame = false;
            while (itsRoutines.Count > 0)
            {
                // The routine ends here only when its owner is destroyed. Unity also stops a
                // behaviour's coroutines when its game object is deactivated, and this loop does
                // not check for that.
                if (!itsOwner)
                {
                    itsFinished = true;
                    return;
                }
                IEnumerator top = itsRoutines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Host.ReportException(e);
                    itsFinished = true;
                    return;
                }
                if (!more)
                {
                    itsRoutines.Pop();
                    continue;
                }
                object current = top.Current;
                itsResumeFrame = Time.frameCount + 1;
                itsResumeTime = 0;
                if (current is WaitForSeconds w)
                {
                    itsResumeFrame = Time.frameCount;
                    itsResumeTime = Engine.itsTime + w.itsSeconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    itsResumeFrame = Time.frameCount;
                    itsAtEndOfFrame = true;
                }
                else if (current is Coroutine nested)
                {
                    itsWaitingOn = nested;
                }
                else if (current is IEnumerator inner)
                {
                    itsRoutines.Push(inner);
                    continue;
                }
                return;
            }
            itsFinished = true;
        }
    }
}

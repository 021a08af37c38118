// Part of the Unity stand-in (not a Unity API): runs coroutines and resumes them by what they
// yielded, in virtual time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear()
        {
            running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.methodName = methodName;
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner == (object)owner && match(c))
                    Finish(c);
        }

        internal static void StopOwner(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = yielded;
                c.resumeFrame = Time.frameCount + 1;
                WaitForSeconds wait = yielded as WaitForSeconds;
                c.resumeAt = wait != null ? Time.time + wait.seconds : 0f;
                // Yielding a WWW blocks the calling thread here until the download ends, and the
                // coroutine resumes on the next frame. Unity instead keeps running frames while
                // the request loads.
                WWW www = yielded as WWW;
                if (www != null)
                    www.WaitDone();
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitingFor;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate)
                return false;
            if (w is Coroutine)
                return ((Coroutine)w).done;
            if (w is AsyncOperation)
                return ((AsyncOperation)w).isDone;
            if (Time.frameCount < c.resumeFrame)
                return false;
            return !(w is WaitForSeconds) || Time.time >= c.resumeAt - 1e-5f;
        }

        /// <summary>Resumes what waits for a frame, a time, another coroutine or a load.</summary>
        internal static void ResumeFrame()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && Ready(c))
                    Advance(c);
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.waitingFor is WaitForEndOfFrame)
                    Advance(c);
        }

        internal static void ResumeFixed()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.waitingFor is WaitForFixedUpdate)
                    Advance(c);
        }
    }
}

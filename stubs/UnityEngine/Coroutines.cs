// Stand-in for the Unity engine (UnityEngine): coroutines and yield instructions. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Coroutines.Wait m_wait;
        internal double m_until;
        internal int m_frame;
        internal Coroutine m_waitFor;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Runs as a nested enumerator: the coroutine waits a frame at a time while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Counts unscaled frame time (the stand-in's frames are simulated), starting when first waited on.

    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Routine }
        internal enum Phase { Fixed, Update, EndOfFrame }

        static readonly List<Coroutine> s_all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine is null) { Debug.LogError("Coroutine couldn't be started because the routine is null."); return null; }
            if (owner.m_gameObject is null || owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
            c.m_stack.Push(routine);
            s_all.Add(c);
            Step(c);
            return c;
        }

        // Advances the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine c)
        {
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.m_owner); Finish(c); return; }
                if (c.m_done) return;
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { Finish(c); ResumeWaiters(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { c.m_stack.Push(inner); continue; }
                c.m_frame = Time.frameCount;
                c.m_waitFor = null;
                switch (y)
                {
                    case WaitForSeconds w: c.m_wait = Wait.Seconds; c.m_until = Time.s_time + w.m_Seconds; break;
                    case WaitForEndOfFrame _: c.m_wait = Wait.EndOfFrame; break;
                    // Resumes only in the fixed phase of a later frame, and that phase runs once
                    // per frame here; in Unity it resumes after the next physics step, and a frame
                    // may have none or several of those.
                    case WaitForFixedUpdate _: c.m_wait = Wait.Fixed; break;
                    case Coroutine other: c.m_wait = Wait.Routine; c.m_waitFor = other; break;
                    default: c.m_wait = Wait.NextFrame; break;
                }
                return;
            }
        }

        static void Finish(Coroutine c) { c.m_done = true; c.m_stack.Clear(); }

        // A coroutine waiting on one that has just ended goes on at once, in the same frame.
        static void ResumeWaiters(Coroutine ended)
        {
            foreach (var w in s_all.ToArray())
                if (!w.m_done && w.m_wait == Wait.Routine && ReferenceEquals(w.m_waitFor, ended)) Step(w);
        }

        internal static void Resume(Phase phase)
        {
            int frame = Time.frameCount;
            foreach (var c in s_all.ToArray())
            {
                if (c.m_done) continue;
                bool later = frame > c.m_frame;
                bool ready = phase switch
                {
                    Phase.Fixed => c.m_wait == Wait.Fixed && later,
                    Phase.EndOfFrame => c.m_wait == Wait.EndOfFrame,
                    _ => (c.m_wait == Wait.NextFrame && later)
                         || (c.m_wait == Wait.Seconds && later && Time.s_time >= c.m_until - 1e-6)
                         || (c.m_wait == Wait.Routine && c.m_waitFor.m_done)
                };
                if (ready) Step(c);
            }
            s_all.RemoveAll(c => c.m_done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in s_all.ToArray())
                if (!c.m_done && ReferenceEquals(c.m_owner, owner) && which(c)) Finish(c);
        }
        internal static void StopOwner(MonoBehaviour owner) => Stop(owner, c => true);
        internal static void Clear() { foreach (var c in s_all) Finish(c); s_all.Clear(); }
    }
}

// Stand-in for Unity's coroutine types and scheduler: YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// Coroutine, AsyncOperation, and the internal Coroutines runner. A yielded value is
// handled as: null (or anything unknown) -> next frame; WaitForSeconds -> simulated seconds; WaitForEndOfFrame ->
// end of this frame; IEnumerator -> run nested; Coroutine -> after it ends; AsyncOperation -> when done;
// any other YieldInstruction -> polled each frame through keepWaiting.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
        /// <summary>Polled each frame; the coroutine resumes once it is false. Subclasses override it.</summary>
        internal virtual bool keepWaiting => false;
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_ReadyFrame;
        internal float m_ReadyTime = float.NegativeInfinity;
        internal bool m_EndOfFrame;
        internal object m_Waiting;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }

        internal override bool keepWaiting => !m_Done;
    }

    /// <summary>An asynchronous operation (a scene load); a coroutine yielding it resumes once it has happened.</summary>
    public partial class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;

        internal override bool keepWaiting => !m_IsDone;

        internal void Complete()
        {
            m_IsDone = true;
        }
    }

    internal static partial class Coroutines
    {
        private static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                // A null routine just gives null here; Unity's StartCoroutine throws a
                // NullReferenceException for it.
                return null;
            }
            if (!Object.IsAlive(owner) || owner.m_GameObject == null || owner.m_GameObject.m_IsAsset || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (Object.IsAlive(owner) ? owner.name : "null") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the coroutine until its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine c)
        {
            c.m_Waiting = null;
            c.m_EndOfFrame = false;
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.Report(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                Wait(c, y);
                return;
            }
        }

        private static void Wait(Coroutine c, object y)
        {
            c.m_ReadyFrame = Engine.frameCount + 1;
            c.m_ReadyTime = float.NegativeInfinity;
            switch (y)
            {
                case WaitForSeconds w:
                    c.m_ReadyTime = Time.time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.m_EndOfFrame = true;
                    // Between frames, the end of the next frame.
                    c.m_ReadyFrame = Engine.inFrame ? Engine.frameCount : Engine.frameCount + 1;
                    break;
                case Coroutine other:
                    if (!other.m_Done)
                    {
                        c.m_Waiting = other;
                        other.m_Waiters.Add(c);
                    }
                    break;
                case YieldInstruction yi:
                    c.m_Waiting = yi;
                    break;
            }
        }

        private static void Finish(Coroutine c)
        {
            if (c.m_Done)
            {
                return;
            }
            c.m_Done = true;
            c.m_Stack.Clear();
            s_All.Remove(c);
            foreach (Coroutine w in c.m_Waiters.ToArray())
            {
                if (!w.m_Done && w.m_Waiting == c && Object.IsAlive(w.m_Owner) && w.m_Owner.m_GameObject.activeInHierarchy)
                {
                    // The waiting coroutine goes on in the same frame, as in Unity.
                    Advance(w);
                }
            }
            c.m_Waiters.Clear();
        }

        /// <summary>The coroutine phase after Update: resumes those whose wait is over.</summary>
        internal static void RunFrame()
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || c.m_EndOfFrame || Engine.frameCount < c.m_ReadyFrame)
                {
                    continue;
                }
                if (Time.time + 1e-5f < c.m_ReadyTime)
                {
                    continue;
                }
                if (c.m_Waiting is Coroutine)
                {
                    continue;
                }
                if (c.m_Waiting is YieldInstruction yi)
                {
                    bool wait;
                    try
                    {
                        wait = yi.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Messages.Report(e);
                        Finish(c);
                        continue;
                    }
                    if (wait)
                    {
                        continue;
                    }
                }
                Advance(c);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (!c.m_Done && c.m_EndOfFrame && Engine.frameCount >= c.m_ReadyFrame)
                {
                    Advance(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner))
                {
                    Finish(c);
                }
            }
        }

        internal static void Reset()
        {
            foreach (Coroutine c in s_All)
            {
                c.m_Done = true;
            }
            s_All.Clear();
        }
    }

    internal static partial class Invokes
    {
        private sealed class Entry
        {
            internal MonoBehaviour target;
            internal string name;
            internal float due;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string name, float delay)
        {
            if (Messages.Find(target.GetType(), name) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_Entries.Add(new Entry { target = target, name = name, due = Time.time + Math.Max(0f, delay) });
        }

        internal static void Cancel(MonoBehaviour target)
        {
            s_Entries.RemoveAll(e => ReferenceEquals(e.target, target));
        }

        /// <summary>Calls the invokes that are due, earliest first.</summary>
        internal static void Run()
        {
            List<Entry> due = s_Entries.FindAll(e => e.due <= Time.time + 1e-5f);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Entry e in due)
            {
                if (!s_Entries.Contains(e))
                {
                    continue;
                }
                s_Entries.Remove(e);
                if (!Object.IsAlive(e.target))
                {
                    s_Entries.Remove(e);
                    continue;
                }
                Messages.Call(e.target, e.name);
            }
        }

        internal static void Reset()
        {
            s_Entries.Clear();
        }
    }
}

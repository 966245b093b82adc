// Stand-in for Unity's coroutine scheduler (engine; not rebuilt): Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, WaitUntil. Yields of null, WaitForSeconds, WaitUntil, an AsyncOperation or another coroutine
// resume after Update; WaitForEndOfFrame at the frame's end; a yielded IEnumerator runs nested.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Unity's WaitUntil is a CustomYieldInstruction, itself an IEnumerator; here it is a plain
    /// class that only Ready recognises.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        // What it waits for: resume no earlier than frame m_Frame, and then only when the condition holds.
        internal object m_Wait;
        internal int m_Frame;
        internal double m_Until;
        internal List<Coroutine> m_Waiters;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.m_Destroyed || owner.m_GameObject is null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            co.m_Wait = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Runtime.LogException(e);
                    Kill(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                Wait(co, y);
                return;
            }
        }

        static void Wait(Coroutine co, object y)
        {
            co.m_Wait = y;
            co.m_Frame = Time.s_Frame + 1;
            if (y is WaitForSeconds w)
            {
                co.m_Until = Time.s_Time + w.m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                // Inside a frame before its end, this very frame's end; otherwise the next one's.
                if (Runtime.phase == FramePhase.Running) co.m_Frame = Time.s_Frame;
            }
            else if (y is Coroutine other)
            {
                if (!other.m_Done)
                {
                    if (other.m_Waiters == null) other.m_Waiters = new List<Coroutine>();
                    other.m_Waiters.Add(co);
                }
                else
                {
                    co.m_Wait = null;
                }
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (Time.s_Frame < co.m_Frame) return false;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.s_Time >= co.m_Until - 1e-6;
            if (w is WaitUntil u)
            {
                try
                {
                    return u.m_Predicate();
                }
                catch (Exception e)
                {
                    Runtime.LogException(e);
                    Kill(co);
                    return false;
                }
            }
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine) return false; // resumed by the other one when it finishes
            return true;
        }

        internal static void RunPass(bool endOfFrame)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                if (Ready(co, endOfFrame) && !co.m_Done) Step(co);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            if (co.m_Waiters == null) return;
            List<Coroutine> waiters = co.m_Waiters;
            co.m_Waiters = null;
            foreach (Coroutine w in waiters)
            {
                if (!w.m_Done && w.m_Wait == co) Step(w);
            }
        }

        internal static void Kill(Coroutine co)
        {
            co.m_Done = true;
            co.m_Waiters = null;
        }

        internal static void StopByEnumerator(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine co in s_Running)
            {
                if (ReferenceEquals(co.m_Owner, owner) && !co.m_Done && co.m_Root == routine) Kill(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running)
            {
                if (ReferenceEquals(co.m_Owner, owner) && !co.m_Done) Kill(co);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_Running) co.m_Done = true;
            s_Running.Clear();
        }
    }
}

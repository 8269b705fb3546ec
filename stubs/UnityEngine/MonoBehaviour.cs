// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            if (!gameObject.activeInHierarchy)
                return Engine.StartCoroutine(this, null, methodName);
            IEnumerator routine = (IEnumerator)Engine.Call(this, methodName, Array.Empty<object>());
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.s_Invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, time = Time.time + time });
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Other }

        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal long m_Tick;
        internal float m_ResumeAt;
        internal Coroutine m_Other;

        internal void Step()
        {
            while (!m_Done)
            {
                IEnumerator e = m_Stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    m_Done = true;
                    break;
                }
                if (m_Done)
                    break;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                        m_Done = true;
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Tick = Engine.s_Tick;
                if (y is WaitForSeconds w)
                {
                    m_Wait = Wait.Seconds;
                    m_ResumeAt = Time.time + w.m_Seconds;
                }
                else if (y is WaitForFixedUpdate)
                    m_Wait = Wait.Fixed;
                else if (y is WaitForEndOfFrame)
                    m_Wait = Wait.EndOfFrame;
                else if (y is Coroutine other)
                {
                    m_Wait = Wait.Other;
                    m_Other = other;
                }
                else
                    m_Wait = Wait.Frame;
                return;
            }
            Engine.s_Coroutines.Remove(this);
        }
    }
}

// Stand-in for the main-thread dispatcher script: coroutines queued from any thread are started in Update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher m_Instance;

    private readonly Queue<IEnumerator> m_Queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (m_Instance == null)
        {
            throw new InvalidOperationException("No UnityMainThreadDispatcher is in the scene.");
        }
        return m_Instance;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (m_Queue)
        {
            m_Queue.Enqueue(action);
        }
    }

    private void Awake()
    {
        m_Instance = this;
    }

    private void Update()
    {
        List<IEnumerator> actions;
        lock (m_Queue)
        {
            actions = new List<IEnumerator>(m_Queue);
            m_Queue.Clear();
        }
        foreach (IEnumerator action in actions)
        {
            StartCoroutine(action);
        }
    }
}

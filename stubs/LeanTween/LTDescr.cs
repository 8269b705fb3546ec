// Stand-in for the LeanTween library: one running tween of a game object.
using System;
using UnityEngine;

public class LTDescr
{
    private readonly Action<float> m_Apply;
    private readonly float m_Time;
    private float m_Elapsed;
    private Action m_OnComplete;

    internal LTDescr(GameObject target, float time, Action<float> apply)
    {
        Target = target;
        m_Time = time;
        m_Apply = apply;
    }

    internal GameObject Target { get; private set; }

    internal bool Running { get; set; }

    public LTDescr setOnComplete(Action onComplete)
    {
        m_OnComplete = onComplete;
        return this;
    }

    internal bool Advance(float deltaTime)
    {
        m_Elapsed += deltaTime;
        float progress = m_Time > 0 ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
        m_Apply(progress);
        return progress >= 1f;
    }

    internal void Complete()
    {
        m_OnComplete?.Invoke();
    }
}

// Stand-in for the LeanTween library: linear tweens of position, scale and rotation, advanced every frame by scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> m_Tweens = new List<LTDescr>();
    private static GameObject m_Runner;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.position;
        return Add(gameObject, time, progress => transform.position = Vector3.Lerp(from, to, progress));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.localPosition;
        return Add(gameObject, time, progress => transform.localPosition = Vector3.Lerp(from, to, progress));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.localScale;
        return Add(gameObject, time, progress => transform.localScale = Vector3.Lerp(from, to, progress));
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform transform = gameObject.transform;
        Quaternion from = transform.localRotation;
        return Add(gameObject, time, progress => transform.localRotation = from * Quaternion.AngleAxis(add * progress, axis));
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in m_Tweens)
        {
            if (tween.Target == gameObject)
            {
                tween.Running = false;
            }
        }
        m_Tweens.RemoveAll(tween => !tween.Running);
    }

    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        foreach (LTDescr tween in m_Tweens.ToArray())
        {
            if (tween.Target == gameObject)
            {
                Stop(tween);
                if (callOnComplete)
                {
                    tween.Complete();
                }
            }
        }
    }

    internal static void Update(float deltaTime)
    {
        foreach (LTDescr tween in m_Tweens.ToArray())
        {
            if (!tween.Running)
            {
                continue;
            }
            if (tween.Target == null)
            {
                Stop(tween);
            }
            else if (tween.Advance(deltaTime))
            {
                Stop(tween);
                tween.Complete();
            }
        }
    }

    private static void Stop(LTDescr tween)
    {
        tween.Running = false;
        m_Tweens.Remove(tween);
    }

    private static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
    {
        if (m_Runner == null)
        {
            m_Runner = new GameObject("LeanTween");
            m_Runner.AddComponent<LeanTweenRunner>();
        }
        LTDescr tween = new LTDescr(gameObject, time, apply);
        tween.Running = true;
        // Tweens are unlimited here; LeanTween itself has a fixed pool of tween slots and logs an
        // error when they run out.
        m_Tweens.Add(tween);
        return tween;
    }
}

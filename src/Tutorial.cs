/*
 * Looping hand hint that presses at (-2,-2), slides to (2,-2) and back, then starts itself again
 * until Hide stops it.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public GameObject m_Hand;
    IEnumerator m_CoMoveHand;
    public SkeletonAnimation anim;
    public bool showed;

    public void Show()
    {
        m_Hand.SetActive(true);
        anim.AnimationState.SetAnimation(0, "press", true);

        // Any running loop is stopped first, so repeated Show calls don't stack two hand
        // movements.
        StopAllCoroutines();
        m_Hand.transform.position = new Vector3(-2, -2, 0);
        m_CoMoveHand = coMoveHand(new Vector3(-2, -2, 0), new Vector3(2, -2, 0));
        StartCoroutine(m_CoMoveHand);
        showed = true;
    }

    public void Hide()
    {
        if (showed == true)
        {
            StopAllCoroutines();
            m_Hand.SetActive(false);
            showed = false;
        }
    }

    IEnumerator coMoveHand(Vector3 start, Vector3 target)
    {
        m_Hand.transform.position = start;
        anim.AnimationState.SetAnimation(0, "press", false);
        yield return new WaitForSeconds(0.75f);
        anim.AnimationState.SetAnimation(0, "idle", true);

        float t = 0;
        float waitTime = 1.0f;
        while (t < waitTime)
        {
            // Time runs 1.5 times faster here, so this 1.0 slide takes about 0.67 s and the 0.5
            // return below about 0.33 s; Vector3.Lerp clamps the overshoot on the last frame.
            t += Time.deltaTime * 1.5f;
            float progress = t / waitTime;
            m_Hand.transform.position = Vector3.Lerp(start, target, progress);
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);
        t = 0;
        waitTime = 0.5f;
        while (t < waitTime)
        {
            t += Time.deltaTime * 1.5f;
            float progress = t / waitTime;
            m_Hand.transform.position = Vector3.Lerp(target, start, progress);
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);

        // Each pass ends by starting a fresh pass, so the loop ends only through StopAllCoroutines
        // in Show or Hide.
        m_CoMoveHand = coMoveHand(start, target);
        StartCoroutine(m_CoMoveHand);
    }
}

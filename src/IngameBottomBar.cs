using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one bar by index and hides the rest; an out-of-range state hides all of them.
/// </summary>
public class IngameBottomBar : MonoBehaviour
{
    public List<GameObject> buttonBars;
    public int currentState;

    public void SetState(int state)
    {
        currentState = state;
        for (int i = 0; i < buttonBars.Count; i++)
        {
            if (i == state)
            {
                Show(buttonBars[i]);
            }
            else
            {
                buttonBars[i].SetActive(false);
            }
        }
    }

    void Show(GameObject go)
    {
        go.SetActive(true);
        LeanTween.cancel(go, true);
        Vector3 pos = go.transform.position;
        Vector3 tar = pos;
        // Starts 5 units lower and slides up to the original position; the completion snap cancels
        // any drift left by the tween, and a slide still running is finished first.
        tar.y = tar.y - 5;
        go.transform.position = tar;

        LeanTween.move(go, pos, 0.2f).setOnComplete(() =>
        {
            go.transform.position = pos;
        });
    }
}

/*
 * Flashes a line when enabled: the vertical variant starts with x scale 0 and y scale 100, widens
 * to 1 over 0.1 s and narrows back over another 0.1 s. The horizontal variant does the same on the
 * other axis, then the object returns itself to SimplePool.
 */
using UnityEngine;

public class EffectVH : MonoBehaviour
{
    public bool IsV = true;

    private void OnEnable()
    {
        if (IsV)
        {
            transform.localScale = new Vector3(0f, 100f, 1f);
            LeanTween.scale(gameObject, new Vector3(1f, 100f, 1f), .1f).setOnComplete(() =>
            {
                LeanTween.scale(gameObject, new Vector3(0f, 100f, 1f), .1f).setOnComplete(OnComplete);
            });
        }
        else
        {
            transform.localScale = new Vector3(100f, 0f, 1f);
            LeanTween.scale(gameObject, new Vector3(100f, 1f, 1f), .1f).setOnComplete(() =>
            {
                LeanTween.scale(gameObject, new Vector3(100f, 0f, 1f), .1f).setOnComplete(OnComplete);
            });
        }
    }

    private void OnComplete()
    {
        SimplePool.Despawn(this.gameObject);
    }


}

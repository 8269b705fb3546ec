// Stand-in for the LeanTween library: the hidden object whose Update advances every tween.
using UnityEngine;

internal sealed class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Update(Time.deltaTime);
    }
}

/*
 * Cycles a speed state 0, 1, 2, 0 on each tap and passes it to GManager.Faster; SetState shows it
 * as x1 to x3.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFaster : MonoBehaviour {

    public Text textSpeed;
    public int state;

    public void OnClick()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        state++;
        if (state > 2)
            state = 0;
        GManager.Instance.Faster(state);
    }

    void Update()
    {

    }

    public void SetState(int s)
    {
        state = s;
        textSpeed.text = "x" + (state + 1);
    }
}

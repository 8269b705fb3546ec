/*
 * Continue popup that resumes play for 200 diamonds or through a rewarded video, or closes into
 * the failed popup. The pressed flag blocks repeat taps once a choice is under way, and it is
 * cleared every time the popup is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelContinue : MonoBehaviour
{
    bool pressed = false;
    public Button buttonAd;
    private void OnEnable()
    {
        pressed = false;
        // The ad button's state is fixed when the popup opens and is not re-checked if a video
        // finishes loading later.
        if (AdmobController.Instance.IsRewardVideoLoaded())
        {
            buttonAd.interactable = true;
        }
        else
        {
            buttonAd.interactable = false;
        }
    }

    public void OnContinue()
    {
        if (pressed == false)
        {
            pressed = true;
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
            // Paying resumes with GManager.Continue(3), while the ad path below resumes with
            // Continue(1).
            if (GManager.Instance.playerInfo.m_Diamond >= 200)
            {
                GManager.Instance.playerInfo.m_Diamond -= 200;
                GManager.Instance.playerInfo.Save();
                UIManager.Instance.HidePopup(PopupName.PopupContinue);
                GManager.Instance.Continue(3);
            }
            else
            {
                // With too few diamonds, pressed is cleared so the player can still choose another
                // option after the offer or shop popup.
                pressed = false;
                if (GManager.Instance.playerInfo.IsOfferAvailable())
                {
                    UIManager.Instance.ShowPopup(PopupName.PopupOffer);
                }
                else
                {
                    PlayScene.Instance.panelShop.openTab = 0;
                    UIManager.Instance.ShowPopup(PopupName.PopupShop);
                }
            }

        }
    }

    public void OnContinueAd()
    {
        if (pressed == false)
        {
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
            if (AdmobController.Instance.IsRewardVideoLoaded())
            {
                AdmobController.Instance.ShowRewardVideo(RewardVideoType.CONTINUE, null);
            }
        }
    }

    /// <summary>
    /// Finishing the video sets pressed, so a late tap on another option is ignored.
    /// </summary>
    public void OnContinueAdComplete()
    {
        pressed = true;
        UIManager.Instance.HidePopup(PopupName.PopupContinue);
        GManager.Instance.Continue(1);
    }

    public void OnClose()
    {
        if (pressed == false)
        {
            pressed = true;
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
            UIManager.Instance.HidePopup(PopupName.PopupContinue);
            UIManager.Instance.ShowPopupWithDelay(PopupName.PopupFailed, 0.5f);
        }
    }
}

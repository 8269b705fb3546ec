/*
 * Failure popup that shows the stage number and offers either a retry or a return to the main
 * menu. Both exits may first show an interstitial ad, gated by a minimum level read from Firebase
 * Remote Config. The pressed flag, reset on enable, lets only the first tap act.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.RemoteConfig;

public class PanelFailed : MonoBehaviour {

    bool pressed = false;
    public Text textLevel;
    private void OnEnable()
    {
        pressed = false;
        int level = GManager.Instance.currentMap;
        textLevel.text = "Stage - " + level;
    }

    public void OnRetry()
    {
        if(pressed == false)
        {
            pressed = true;
            // The ad plays only when the player's current level, not the failed stage, is at least
            // the remote value; e.g. a threshold of 5 with current level 4 shows no ad.
            ConfigValue value = FirebaseManager.Instance.GetConfigValue(FirebaseManager.key_ads_min_level_config);
            int level = (int)value.LongValue;

            if (GManager.Instance.playerInfo.m_CurrentLevel >= level)
            {
                AdmobController.Instance.ShowInterstitial();
            }
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
            UIManager.Instance.HidePopup(PopupName.PopupFailed);
            GManager.Instance.Restart(true, 0.5f);
        }        
    }

    public void OnClose()
    {
        if(pressed == false)
        {
            pressed = true;
            ConfigValue value = FirebaseManager.Instance.GetConfigValue(FirebaseManager.key_ads_min_level_config);
            int level = (int)value.LongValue;

            if (GManager.Instance.playerInfo.m_CurrentLevel >= level)
            {
                AdmobController.Instance.ShowInterstitial();
            }
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
            // Closing restarts without the retry delay and then hands over to the main menu popup.
            GManager.Instance.Restart(false, 0.0f);
            UIManager.Instance.HidePopup(PopupName.PopupFailed);
            UIManager.Instance.ShowPopup(PopupName.PopupMainMenu);
            
        }
    }
}

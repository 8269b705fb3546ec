/*
 * Generic button behaviour: the m_ButtonName set on each instance selects what a click does,
 * dispatched through one switch in OnClick. Start wires the Button's onClick to OnClick and, for
 * the sound button, sets its Icon child sprite from the saved sound setting. Every click plays the
 * click sound first, then routes to SoundManager toggles, UIManager popups, ads, purchases, the
 * leaderboard or store links. The rate buttons share state through GManager's player info, setting
 * and saving m_UserRate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour {
    public ButtonName m_ButtonName;
    // Use this for initialization
    void Start () {
        // Needs a Button component on the same GameObject; clicks reach OnClick only after Start
        // has run.
        GetComponent<Button>().onClick.AddListener(delegate 
        {
            OnClick();
        });
        if (m_ButtonName == ButtonName.ButtonSound)
        {
            // The sound setting defaults to 1 when never saved, so a fresh install shows sprite 1.
            if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOUND, 1) == 1)
            {
                // Both branches need a child named Icon with an Image; without it transform.Find
                // returns null and GetComponent throws.
                SoundManager.Instance.SetSprite(1, transform.Find("Icon").GetComponent<Image>());
            }
            else 
            {
                SoundManager.Instance.SetSprite(2, transform.Find("Icon").GetComponent<Image>());
            }
        }
    }
 

    public  void OnClick()
    {
        // The click sound plays before the switch, so it is heard even for cases that do nothing,
        // such as ButtonStart or ButtonClassic.
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1.0f);
		switch (m_ButtonName)
		{
			case ButtonName.ButtonSound:
				// The sound, music and vibrate toggles hand their Icon child image to
				// SoundManager, so each needs an Icon child.
				SoundManager.Instance.SoundClick(transform.Find("Icon").GetComponent<Image>());
				break;
			case ButtonName.ButtonMusic:
				SoundManager.Instance.MusicClick(transform.Find("Icon").GetComponent<Image>());
				break;
			case ButtonName.ButtonVibrate:
				SoundManager.Instance.VibrateClick(transform.Find("Icon").GetComponent<Image>());
				break;
			case ButtonName.ButtonSetting:
				UIManager.Instance.ShowPopup(PopupName.PopupSetting);
				break;
			case ButtonName.ButtonClose:
				// The close button must sit exactly two levels below its popup: the grandparent's
				// UIPopup names which popup to hide.
				PopupName popupName = gameObject.transform.parent.parent.GetComponent<UIPopup>().m_PopUpName;
				UIManager.Instance.HidePopup(popupName);
				break;
			case ButtonName.ButtonStart:

				break;
			case ButtonName.ButtonRetry:
				// The minimum level for interstitials comes from Firebase remote config; with 5
				// configured, a player on level 4 retries without an ad while one on level 5 sees
				// it first.
				var configInter = FirebaseManager.Instance.GetConfigValue (FirebaseManager.key_ads_min_level_config);
				int adsMinLevel = (int)configInter.LongValue;
				if (GManager.Instance.playerInfo.m_CurrentLevel >= adsMinLevel) {
					AdmobController.Instance.ShowInterstitial ();
				}
				// All three popups that lead to a retry are hidden; UICanvas.HidePopup ignores any
				// that are not active.
				UIManager.Instance.HidePopup (PopupName.PopupPause);
				UIManager.Instance.HidePopup (PopupName.PopupResult);
				UIManager.Instance.HidePopup (PopupName.PopupFailed);
				GManager.Instance.Restart (true);
				break;

			case ButtonName.ButtonLeaderboard:
				AdmobController.Instance.NotGoodToShowFocus ();
				Leaderboard.Instance.OnShowLeaderBoard ();
				break;
			// Runs the same leaderboard call as ButtonLeaderboard.
			case ButtonName.ButtonAchievement:
				AdmobController.Instance.NotGoodToShowFocus ();
				Leaderboard.Instance.OnShowLeaderBoard ();
				break;
			case ButtonName.ButtonRemoveAds:
				AdmobController.Instance.NotGoodToShowFocus ();
				Purchaser.Instance.BuyIAP (GlobalConfig.REMOVE_ADS_BUNDLE);
				break;
			case ButtonName.ButtonRestorePurchase:
				Purchaser.Instance.RestorePurchases ();
				break;
			case ButtonName.ButtonResume:
				UIManager.Instance.HidePopup (PopupName.PopupPause);
				break;
			case ButtonName.ButtonShare:
				UIManager.Instance.OnShare ();
				break;
			case ButtonName.ButtonRate:
				// Opens this app's own store page through the market scheme and saves m_UserRate
				// as 1, which stops StartAnim's rate prompt.
				Application.OpenURL ("market://details?id=" + Application.identifier);
				GManager.Instance.playerInfo.m_UserRate = 1;
				GManager.Instance.playerInfo.Save ();
				break;
			case ButtonName.ButtonQuit:
				Application.Quit ();
				break;
			case ButtonName.Button5Star:
				Application.OpenURL ("market://details?id=" + Application.identifier);
				AdmobController.Instance.NotGoodToShowFocus ();
				GManager.Instance.playerInfo.m_UserRate = 1;
				GManager.Instance.playerInfo.Save ();
				UIManager.Instance.HidePopup (PopupName.PopupRateUs);
				break;
			case ButtonName.Button4Star:
				// Four stars records a rating without opening the store, so the prompt also stops.
				GManager.Instance.playerInfo.m_UserRate = 1;
				GManager.Instance.playerInfo.Save ();
				UIManager.Instance.HidePopup (PopupName.PopupRateUs);
				break;
			case ButtonName.ButtonCloseRateUs:
				UIManager.Instance.HidePopup (PopupName.PopupRateUs);
				break;
			case ButtonName.ButtonPause:
				UIManager.Instance.ShowPopup (PopupName.PopupPause);
				break;
			case ButtonName.ButtonRestart:

				break;
			case ButtonName.ButtonShop:
				// openTab is set before the shop is shown, so it opens on tab 0; ButtonShopBall
				// does the same with tab 1.
				PlayScene.Instance.panelShop.openTab = 0;
				UIManager.Instance.ShowPopup (PopupName.PopupShop);
				break;
			case ButtonName.ButtonNextLevel:

				break;
			case ButtonName.ButtonMoreGame:
				Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Games+Team");
				break;
			case ButtonName.ButtonShopBall:
				PlayScene.Instance.panelShop.openTab = 1;
				UIManager.Instance.ShowPopup (PopupName.PopupShop);
				break;
			case ButtonName.ButtonClassic:
				break;
			case ButtonName.Button100Balls:
				break;
			case ButtonName.ButtonReward:
				// Passes this button's GameObject along with the diamond reward type.
				AdmobController.Instance.ShowRewardVideo (RewardVideoType.GET_DIAMOND, gameObject);
				break;
			case ButtonName.ButtonMainMenu:
				// Same remote-config ad gate as ButtonRetry; here the game restarts with false
				// before the pause popup is replaced by the main menu.
				var configInter3 = FirebaseManager.Instance.GetConfigValue (FirebaseManager.key_ads_min_level_config);
				int adsMinLevel3 = (int)configInter3.LongValue;
				if (GManager.Instance.playerInfo.m_CurrentLevel >= adsMinLevel3) {
					AdmobController.Instance.ShowInterstitial ();
				}
				GManager.Instance.Restart (false);
				UIManager.Instance.HidePopup (PopupName.PopupPause);
				UIManager.Instance.ShowPopup (PopupName.PopupMainMenu);
				break;
			case ButtonName.ButtonHowToPlay:
				UIManager.Instance.ShowPopup (PopupName.PopupHowToPlay);
				break;
			case ButtonName.ButtonOffer:
				UIManager.Instance.ShowPopup (PopupName.PopupOffer);
				break;
		}
    }
}

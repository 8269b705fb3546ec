/*
 * One ball entry in the shop. Setup picks the size label and the ball sprite. It decides which of
 * the buy, watch-ad, use and in-use buttons is visible from the stored unlock state, the unlock
 * type and the ball in use. Buying with diamonds or finishing a reward video unlocks the ball and
 * selects it at once, and selecting a ball saves the choice and refreshes every entry in the ball
 * tab.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;


public class ShopBallItem : MonoBehaviour
{
    public int id;
    public Image ballImage;
    public Text sizeText;
    public Text price;
    public GameObject buttonBuy,buttonWatchAd, buttonUse, buttonInUse;
    public BALL_UNLOCK_TYPE unlockType;
    public void Setup()
    {
        // Ids 14 and up are labelled 40mm; the rest are labelled 28mm.
        if (id >= 14)
        {
            sizeText.text = "40mm";
        }
        else
        {
            sizeText.text = "28mm";
        }
        int unlocked = GManager.Instance.playerInfo.GetBallUnlocked(id);
        // Ball 0 counts as unlocked whatever the stored value is.
        if (id == 0)
        {
            unlocked = 1;
        }
        if(unlocked==0)
        {
            if(unlockType == BALL_UNLOCK_TYPE.DIAMOND)
            {
                buttonBuy.SetActive(true);
                buttonWatchAd.SetActive(false);
            }
            else
            {
                buttonBuy.SetActive(false);
                buttonWatchAd.SetActive(true);
            }
            buttonUse.SetActive(false);

            buttonInUse.SetActive(false);
        }
        else
        {
            buttonBuy.SetActive(false);
            buttonWatchAd.SetActive(false);
            if(GManager.Instance.playerInfo.m_UsingBall == id)
            {
                buttonInUse.SetActive(true);
                buttonUse.SetActive(false);
            }
            else
            {
                buttonInUse.SetActive(false);
                buttonUse.SetActive(true);
            }
        }

        ballImage.sprite = GManager.Instance.ballSprites[id];
    }
    public void OnBuy()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        // Fixed price of 1000 diamonds; with fewer, the shop switches to its first tab instead.
        if (GManager.Instance.playerInfo.m_Diamond >= 1000)
        {
            FirebaseAnalytics.LogEvent("reward_video", "unlock_ball_diamond", id.ToString());
            GManager.Instance.playerInfo.SetBallUnlocked(id);
            GManager.Instance.playerInfo.m_Diamond -= 1000;
            GManager.Instance.playerInfo.Save();
            // OnUse saves locally again and reloads every item, so this entry switches to the
            // in-use button.
            OnUse();
            GManager.Instance.playerInfo.SaveUserDataToCloud();
        }
        else
        {
            PlayScene.Instance.panelShop.openTab = 0;
            PlayScene.Instance.panelShop.OnSelectTab(0);
        }
    }
    public void OnWatchAd()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        // Nothing happens when no reward video is loaded.
        if(AdmobController.Instance.IsRewardVideoLoaded())
                {
                    AdmobController.Instance.ShowRewardVideo(RewardVideoType.UNLOCK_BALL, this.gameObject);
                }
    }
    /// <summary>
    /// Unlock path for a reward video: no diamonds are taken.
    /// </summary>
    public void OnWatchAdComplete()
    {
        FirebaseAnalytics.LogEvent("reward_video", "unlock_ball_ad", id.ToString());
        GManager.Instance.playerInfo.SetBallUnlocked(id);
        OnUse();
        GManager.Instance.playerInfo.SaveUserDataToCloud();
    }
    public void OnUse()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        GManager.Instance.playerInfo.m_UsingBall = id;
        GManager.Instance.playerInfo.Save();
        // Reloading the whole tab is what clears the in-use state from the previously selected
        // ball.
        PlayScene.Instance.panelShop.ballTab.Reload();
        GManager.Instance.RefreshBallAnchorSprite();
    }
}

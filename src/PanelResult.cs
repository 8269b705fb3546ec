/*
 * Runs the end-of-level result screen. OnEnable resets the stars, shows the stage number and
 * current reward progress, disables both buttons and starts coSetup. coSetup reveals the earned
 * stars one by one with sounds and feeds only newly earned stars into the reward bar, paying
 * diamonds at 50 and 100. It then stores the new star total, unlocked level and best stars, and
 * re-enables the buttons. OnNext and OnClose each act once per showing, may show an interstitial
 * based on a remote-config minimum level, and then restart into the next map or return to the main
 * menu.
 */
using Firebase.RemoteConfig;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelResult : MonoBehaviour
{
    public Text textLevel;
    public List<GameObject> stars;

    public Image imageRewardProgress;

    public GameObject diamond50;
    public GameObject diamond100;

    public Button buttonNext;
    public Button buttonClose;

    /// <summary>
    /// Stops a second tap from acting twice; reset each time the panel is enabled.
    /// </summary>
    bool pressed = false;
    void OnEnable()
    {
        pressed = false;
        for(int i=0;i<3;i++)
        {
            stars[i].SetActive(false);
        }
        int currentMap = GManager.Instance.currentMap;

        textLevel.text = "Stage - " + currentMap;
        int rewardProgess = GManager.Instance.playerInfo.m_RewardProgress;
        // Progress is out of 100, so a value of 37 shows as a 0.37 fill.
        imageRewardProgress.fillAmount = rewardProgess / 100f;
        // Both buttons stay disabled until coSetup finishes writing progress and stars.
        buttonNext.interactable = false;
        buttonClose.interactable = false;
        StartCoroutine(coSetup());
    }
    IEnumerator coSetup()
    {
        yield return new WaitForSeconds(0.6f);
        int rewardProgess = GManager.Instance.playerInfo.m_RewardProgress;
        int allStar = GManager.Instance.playerInfo.m_Star;
        int star = GManager.Instance.star;
        int infoCurrentLevel = GManager.Instance.playerInfo.m_CurrentLevel;

        // Best stars stored for this map before this play; starEarn is how many stars this play
        // improves on it.
        int oldStar = GManager.Instance.playerInfo.GetStarLevel(GManager.Instance.currentMap);
        int starEarn = star - oldStar;
        // Counts down as revealed stars add reward progress. Example: an old best of 1 and a star
        // of 3 give starEarn 2, so the first two revealed stars add one point each and the third
        // adds none.
        int starEarnDown = starEarn;
        for (int i = 0; i < 3; i++)
        {
            if (i < star)
            {
                yield return new WaitForSeconds(0.25f); 
                stars[i].SetActive(true);
                if(i==0)
                {
                    SoundManager.Instance.PlaySoundFx(SoundName.Star1, 1.0f);
                }
                if (i == 1)
                {
                    SoundManager.Instance.PlaySoundFx(SoundName.Star2, 1.0f);
                }
                if (i == 2)
                {
                    SoundManager.Instance.PlaySoundFx(SoundName.Star3, 1.0f);
                }
                if(starEarnDown>0)
                {
                    // The player's progress field is written back after every single point.
                    rewardProgess++;
                    imageRewardProgress.fillAmount = rewardProgess / 100f;
                    if(rewardProgess==50)
                    {
                        var effect = SimplePool.Spawn("EffectDiamondAdd", diamond50.transform.position, Quaternion.identity);
                        effect.transform.SetParent(PlayScene.Instance.gameObject.transform);
                        effect.transform.localScale = new Vector3(1, 1, 1);

                        effect.GetComponent<AddDiamondEffect>().Setup(50);
                        GManager.Instance.AddDiamond(50);
                    }
                    // Reaching 100 pays 100 diamonds and wraps the bar to 0; reaching 50 pays 50
                    // without resetting.
                    if (rewardProgess == 100)
                    {
                        var effect = SimplePool.Spawn("EffectDiamondAdd", diamond100.transform.position, Quaternion.identity);
                        effect.transform.SetParent(PlayScene.Instance.gameObject.transform);
                        effect.transform.localScale = new Vector3(1, 1, 1);

                        effect.GetComponent<AddDiamondEffect>().Setup(100);
                        GManager.Instance.AddDiamond(100);

                        rewardProgess = 0;
                    }
                    GManager.Instance.playerInfo.m_RewardProgress = rewardProgess;
                    starEarnDown--;
                }
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        // When this play does not beat the stored best, nothing below is saved and the stored
        // stars stay as they were.
        if(starEarn>0)
        {
            allStar += starEarn;
            GManager.Instance.playerInfo.m_Star = allStar;
            // The unlocked level only moves forward: it becomes currentMap + 1 only when that is
            // higher.
            if (GManager.Instance.currentMap + 1 > infoCurrentLevel)
            {
                GManager.Instance.playerInfo.m_CurrentLevel = GManager.Instance.currentMap + 1;
            }
            GManager.Instance.playerInfo.Save();

            // Only reached when starEarn > 0, so a map's stored best is never lowered here.
            GManager.Instance.playerInfo.SetStarLevel(GManager.Instance.currentMap, star);
        }
        buttonNext.interactable = true;
        buttonClose.interactable = true;
    }

    public void OnNext()
    {
        if (!pressed)
        {
            pressed = true;
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
            UIManager.Instance.HidePopup(PopupName.PopupResult);

            var adsConfig = FirebaseManager.Instance.GetConfigValue(FirebaseManager.key_ads_min_level_config);
            // Minimum player level for interstitials, read from Firebase Remote Config as a long
            // and cast to int.
            int minLevel = (int)adsConfig.LongValue;

            int userRate = GManager.Instance.playerInfo.m_UserRate;
            // With m_UserRate at 0, no interstitial is shown when the next map number is a
            // multiple of 10; for example, finishing map 19 skips it.
            if (userRate == 0)
            {
                if ((GManager.Instance.currentMap + 1) % 10 != 0)
                {                    
                    if (GManager.Instance.playerInfo.m_CurrentLevel >= minLevel)
                    {
                        AdmobController.Instance.ShowInterstitial();
                    }
                }
            }
            else
            {
                if (GManager.Instance.playerInfo.m_CurrentLevel >= minLevel)
                {
                    AdmobController.Instance.ShowInterstitial();
                }
            }
            GManager.Instance.currentMap++;
            // Clamped so the last map replays instead of going past MAX_LEVEL.
            if (GManager.Instance.currentMap > GlobalConfig.MAX_LEVEL)
            {
                GManager.Instance.currentMap = GlobalConfig.MAX_LEVEL;
            }
            GManager.Instance.Restart(true, 0.5f);
        }
    }
    public void OnClose()
    {
        if (!pressed)
        {
            pressed = true;
            var adsConfig = FirebaseManager.Instance.GetConfigValue(FirebaseManager.key_ads_min_level_config);
            int minLevel = (int)adsConfig.LongValue;

            // Unlike OnNext, neither the rate setting nor the every-tenth-map skip applies here.
            if (GManager.Instance.playerInfo.m_CurrentLevel >= minLevel)
            {
                AdmobController.Instance.ShowInterstitial();
            }
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
            GManager.Instance.Restart(false, 0);
            UIManager.Instance.HidePopup(PopupName.PopupResult);
            UIManager.Instance.ShowPopup(PopupName.PopupMainMenu);
        }
    }
}

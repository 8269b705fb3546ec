/*
 * Scene-level hub for the play canvas: it holds references to its panels and exposes a lazily
 * found singleton so other scripts can reach them. GameAppear runs when the game is ready to show
 * and hides the loading panel. It then either checks the daily gift or, on the first launch,
 * grants starter diamonds and boosters and goes straight into map 1.
 */
using Firebase.Analytics;
using System;
using UnityEngine;
public class PlayScene : UICanvas
{
    private GManager m_GM;
    public PanelMainMenu panelMainMenu;
    public PanelShop panelShop;
    public PanelOffer panelOffer;
    public PanelResult panelResult;
    public PanelDailyGift panelDailyGift;
    public PanelContinue panelContinue;
    public GameObject panelLoading;
    public GameObject buttonOffer;

    public bool checkedDailyGift = false;
    private static PlayScene m_Instance;
    /// <summary>
    /// Falls back to the scene's PlayScene when Awake has not run yet; Awake sets the same one.
    /// </summary>
    public static PlayScene Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<PlayScene>();
            }
            return m_Instance;
        }
    }
    void Awake()
    {
        m_Instance = this;
    }
    void Start()
    {
        Init();
        m_GM = GManager.Instance;
    }
    public void GameAppear()
    {
        panelLoading.SetActive(false);
        // The else branch stores KEY_FIRST_OPEN as 1, so it runs only while that stored flag is
        // unset.
        if (PlayerPrefs.GetInt(KeyString.KEY_FIRST_OPEN, 0) == 1)
        {
            CheckDailyGift();
            checkedDailyGift = true;
        }
        else
        {
            PlayerPrefs.SetInt(KeyString.KEY_FIRST_OPEN, 1);
            // Starter grant: 300 diamonds plus two of each of five boosters.
            GManager.Instance.AddDiamond(300);

            GManager.Instance.AddBooster(BOOST_TYPE.LIGHTING, 2);
            GManager.Instance.AddBooster(BOOST_TYPE.ADDBALL, 2);
            GManager.Instance.AddBooster(BOOST_TYPE.REMOVE_BOTTOM_LINE, 2);
            GManager.Instance.AddBooster(BOOST_TYPE.PLACE_4_RAYS, 2);
            GManager.Instance.AddBooster(BOOST_TYPE.IRONBLOCK, 2);


            UIManager.Instance.HidePopup(PopupName.PopupMainMenu);
            GManager.Instance.LoadMap(1);
        }
    }
    public void CheckDailyGift()
    {
        int lastDay = GManager.Instance.playerInfo.m_DailyGiftDay;
        // Only the day of the month is stored and compared, so a launch on any day number other
        // than the last claim's gives the next gift.
        int currentDay = System.DateTime.Now.Day;
        int dayCount = GManager.Instance.playerInfo.m_DailyGiftCount;
        // At most seven gifts: a count of 0 gives day 1's gift, and after the seventh claim no
        // more are shown.
        if (dayCount < 7 && currentDay != lastDay)
        {
            GManager.Instance.playerInfo.m_DailyGiftDay = currentDay;
            GManager.Instance.playerInfo.m_DailyGiftCount = dayCount + 1;
            panelDailyGift.Setup(dayCount + 1);
            GManager.Instance.playerInfo.Save();
            FirebaseAnalytics.LogEvent("get_daily_gift_day_" + (dayCount + 1).ToString());
            UIManager.Instance.ShowPopup(PopupName.PopupDailyGift);
        }
    }
}

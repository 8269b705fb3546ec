/*
 * Daily gift popup that dims the claimed days, puts a tick over the given day and grants that
 * day's reward as part of Setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelDailyGift : MonoBehaviour {

    public GameObject tick;
    public List<CanvasGroup> days = new List<CanvasGroup>();

    /// <summary>
    /// day is 1-based, and every call grants the reward again. Example: day 3 dims days[0] to
    /// days[2] to alpha 0.7, moves the tick onto days[2] and adds 50 diamonds.
    /// </summary>
    public void Setup(int day)
    {
        for (int i = 0; i < days.Count; i++)
        {
            if (i < day)
            {
                days[i].alpha = 0.7f;
            }
            else
            {
                days[i].alpha = 1;
            }
        }
        tick.transform.position = days[day - 1].transform.position;

        // Days 1 to 7 map to fixed rewards, and day 6 gives two boosters; any other day grants
        // nothing.
        switch (day)
        {
            case 1:
                GManager.Instance.AddBooster(BOOST_TYPE.LIGHTING, 1);
                break;
            case 2:
                GManager.Instance.AddBooster(BOOST_TYPE.ADDBALL, 1);
                break;
            case 3:
                GManager.Instance.AddDiamond(50);
                break;
            case 4:
                GManager.Instance.AddBooster(BOOST_TYPE.PLACE_4_RAYS, 1);
                break;
            case 5:
                GManager.Instance.AddDiamond(100);
                break;
            case 6:
                GManager.Instance.AddBooster(BOOST_TYPE.IRONBLOCK, 1);
                GManager.Instance.AddBooster(BOOST_TYPE.REMOVE_BOTTOM_LINE, 1);
                break;
            case 7:
                GManager.Instance.AddDiamond(150);
                break;
        }
    }

    /// <summary>
    /// Closing only hides the popup, because the reward was already given in Setup.
    /// </summary>
    public void OnGet()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        UIManager.Instance.HidePopup(PopupName.PopupDailyGift);
    }
}

/*
 * Shows a limited-time offer with its price, a countdown and a buy button. A persistent
 * TimeRefillUnit keyed by the item id times the offer, and its window starts on the first enable
 * recorded in PlayerPrefs. Each frame, Update advances the counter and marks the offer expired
 * once the counter reaches its maximum, unless it was already purchased. Reload then redraws the
 * button and text from the stored purchase state.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopOnetimeItem : MonoBehaviour
{
    public int id;
    public Text price;
    public Button buttonBuy;
    public Text countDown;
    private TimeRefillUnit m_LifeRefillCounter;
    private void Awake()
    {
        if(m_LifeRefillCounter==null)
        {
            // Id 9 runs for two days (172800 s) and other ids for three (259200 s); the
            // PlayerPrefs key includes the id.
            if(id==9)
                m_LifeRefillCounter = new TimeRefillUnit(2*24*60*60, 1, 0, "OfferTime" + id);
            else
                m_LifeRefillCounter = new TimeRefillUnit(3 * 24 * 60 * 60, 1, 0, "OfferTime" + id);
            m_LifeRefillCounter.Load();
        }
    }
    private void OnEnable()
    {
        string localPrice = Purchaser.Instance.GetLocalPrice(GlobalConfig.CONSUM_IAP_BUNDLE[id - 1]);
        if (localPrice != string.Empty && localPrice != "$0.01")
        {
            price.text = localPrice;
        }
        else
        {
            price.text = GlobalConfig.IAP_PRICE[id - 1];
        }
        // The countdown resets only on the first enable recorded for this id; later enables keep
        // the running timer.
        int showed = PlayerPrefs.GetInt("OfferShowed" + id, 0);
        if(showed==0)
        {            
            if (m_LifeRefillCounter != null)
                m_LifeRefillCounter.Reset();
            PlayerPrefs.SetInt("OfferShowed" + id, 1);
        }           
    }
    void Update()
    {
        m_LifeRefillCounter.Update();
        if(IsExpired())
        {
            int index = 0;
            // Id 9 maps to offer slot 0 and id 10 to slot 1; any other id also reads slot 0.
            if (id == 9)    index = 0;
            if (id == 10)   index = 1;

            int purchased = GManager.Instance.playerInfo.GetOfferPurchased(index);
            // An offer in state 2 (purchased) is never changed to expired.
            if(purchased!=2)
                GManager.Instance.playerInfo.SetOfferExpired(index);
        }
        Reload();
    }
    public bool IsExpired()
    {
        // Creates and loads the counter when Awake has not done so yet.
        if (m_LifeRefillCounter == null)
        {
            if (id == 9)
                m_LifeRefillCounter = new TimeRefillUnit(2 * 24 * 60 * 60, 1, 0, "OfferTime" + id);
            else
                m_LifeRefillCounter = new TimeRefillUnit(3 * 24 * 60 * 60, 1, 0, "OfferTime" + id);
            m_LifeRefillCounter.Load();
        }
        return m_LifeRefillCounter.m_CurrentValue == m_LifeRefillCounter.m_MaxVlue;
    }

    public string GetTimeToNextAddLife()
    {
        return m_LifeRefillCounter.GetTimeToNextAdd(3, "EXPIRED");
    }
    public void Reload()
    {

        int index = 0;
        if (id == 9) index = 0;
        if (id == 10) index = 1;
        int purchased = GManager.Instance.playerInfo.GetOfferPurchased(index);
        {
            // Stored state 2 shows PURCHASED, state 1 shows EXPIRED, and any other value keeps the
            // buy button live with the remaining time.
            if (purchased == 2)
            {
                buttonBuy.interactable = false; countDown.text = "                        PURCHASED";
            }
            else if(purchased==1)
            {
                buttonBuy.interactable = false; countDown.text = "                                 EXPIRED";
            }
            else
            {
                buttonBuy.interactable = true;
                countDown.text = "OFFER ENDS IN " + GetTimeToNextAddLife();
            }
        }
    }
}

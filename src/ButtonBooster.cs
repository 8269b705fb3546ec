/*
 * Booster button for one BOOST_TYPE. It shows either the owned count or a buy label, and when
 * tapped it spends a held booster, or else 100 diamonds, to apply the boost through
 * GManager.DoBoost. With too few diamonds it opens the offer popup if an offer is still open,
 * otherwise the shop on its first tab. The label is refreshed on enable and after every tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBooster : MonoBehaviour {

    public BOOST_TYPE boostType;
    public Text textCout;
    public Text textBuy;


    void OnEnable()
    {
        Setup();
    }

    public void Setup()
    {
        int amount = GManager.Instance.playerInfo.GetBoostAmount(boostType);
        if (amount > 0)
        {
            textCout.gameObject.SetActive(true);
            textBuy.gameObject.SetActive(false);
            textCout.text = "x " + amount;
        }
        else
        {
            textCout.gameObject.SetActive(false);
            textBuy.gameObject.SetActive(true);
        }
    }

    public void OnClick()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1f);
        int amount = GManager.Instance.playerInfo.GetBoostAmount(boostType);
        if (amount > 0)
        {
            // Example: one held booster drops to 0, SetBoostAmount persists it, and the closing
            // Setup swaps the count label for the buy label.
            amount--;
            GManager.Instance.playerInfo.SetBoostAmount(boostType, amount);
            GManager.Instance.DoBoost(boostType);
        }
        else
        {
            if(GManager.Instance.playerInfo.m_Diamond >= 100)
            {
                GManager.Instance.playerInfo.m_Diamond -= 100;
                GManager.Instance.playerInfo.Save();
                GManager.Instance.DoBoost(boostType);
            }
            else
            {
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
        Setup();
    }
}

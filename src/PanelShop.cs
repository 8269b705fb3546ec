/*
 * Drives the shop's tab bar and purchases. Enabling the panel reselects openTab, and selecting a
 * tab activates only that tab's content and gives its button the in-use sprite. The buy handlers
 * start store purchases by 1-based id. BuyComplete grants the pack's diamonds with an effect at
 * the counter, adds boosters for packs 6 and 7, and saves to the cloud.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelShop : MonoBehaviour
{
    public Sprite spriteInUse, spriteNormal;
    public List<GameObject> listTab = new List<GameObject>();
    public List<Image> listImageTab = new List<Image> ();
    public ShopBallTab ballTab;
    public GameObject countDiamond;
    /// <summary>
    /// Tab shown on enable; ShopBallItem sets it to 0 to send a player who is short of diamonds to
    /// the first tab.
    /// </summary>
    public int openTab = 0;

    private void OnEnable()
    {
        OnSelectTab(openTab);
    }
    public void OnSelectTab(int id)
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        // listImageTab is read with the same index as listTab, so it needs at least as many
        // entries. An id outside the range leaves every tab hidden.
        for(int i=0; i<listTab.Count; i++)
        {
            if(i==id)
            {
                listTab[i].SetActive(true);
                listImageTab[i].sprite = spriteInUse;
            }
            else
            {
                listTab[i].SetActive(false);
                listImageTab[i].sprite = spriteNormal;
            }
        }
    }
    public void OnBuyDiamond(int id)
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        // The id is 1-based; id 1 buys CONSUM_IAP_BUNDLE[0].
        Purchaser.Instance.BuyIAP(GlobalConfig.CONSUM_IAP_BUNDLE[id-1]);
    }

    public void OnBuyPack(int id)
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        Purchaser.Instance.BuyIAP(GlobalConfig.CONSUM_IAP_BUNDLE[id - 1]);
    }
    public void BuyComplete(int pack)
    {
        var effect = SimplePool.Spawn("EffectDiamondAdd", countDiamond.transform.position, Quaternion.identity);
        effect.transform.SetParent(PlayScene.Instance.gameObject.transform);
        effect.transform.localScale = new Vector3(1, 1, 1);
        // Here pack indexes IAP_VALUE directly, unlike the id - 1 used when buying.
        int diamond = GlobalConfig.IAP_VALUE[pack];
        effect.GetComponent<AddDiamondEffect>().Setup(diamond);
        GManager.Instance.AddDiamond(diamond);

        //add booster
        if (pack == 6)
        {
            GManager.Instance.AddBooster(BOOST_TYPE.LIGHTING, 15);
            GManager.Instance.AddBooster(BOOST_TYPE.ADDBALL, 15);
        }
        if (pack == 7)
        {
            GManager.Instance.AddBooster(BOOST_TYPE.LIGHTING, 33);
            GManager.Instance.AddBooster(BOOST_TYPE.ADDBALL, 33);
        }
        GManager.Instance.playerInfo.SaveUserDataToCloud();
    }
}

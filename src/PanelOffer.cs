/*
 * Buy buttons on the offer panel start store purchases. BuyComplete grants what a finished
 * purchase gives: a diamond amount from IAP_VALUE with a fly-in effect spawned at the diamond
 * counter, extra boosters for some packs, and offer-purchased flags for others. It then saves the
 * player data to the cloud.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelOffer : MonoBehaviour
{
    public GameObject countDiamond;
    public List<ShopOnetimeItem> packs;
    public void OnBuyPack(int id)
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        // The button id is 1-based; id 1 buys CONSUM_IAP_BUNDLE[0].
        Purchaser.Instance.BuyIAP(GlobalConfig.CONSUM_IAP_BUNDLE[id - 1]);
    }
    public void BuyComplete(int pack)
    {
        var effect = SimplePool.Spawn("EffectDiamondAdd", countDiamond.transform.position, Quaternion.identity);
        effect.transform.SetParent(PlayScene.Instance.gameObject.transform);
        effect.transform.localScale = new Vector3(1, 1, 1);
        // Pack is used as given for the IAP_VALUE index, with no 1-based shift.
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
        // Packs 8 and 9 mark offer slots 0 and 1 as purchased, and pack 9 also adds ten of each
        // booster.
        if (pack == 8)
        {
            GManager.Instance.playerInfo.SetOfferPurchased(0);
        }
        if (pack == 9)
        {
            GManager.Instance.AddBooster(BOOST_TYPE.LIGHTING, 10);
            GManager.Instance.AddBooster(BOOST_TYPE.ADDBALL, 10);
            GManager.Instance.playerInfo.SetOfferPurchased(1);
        }
        GManager.Instance.playerInfo.SaveUserDataToCloud();
    }
}

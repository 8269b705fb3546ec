/*
 * On each enable, shows the store's localized price for a 1-based pack id, falling back to
 * IAP_PRICE when the store returns an empty string or exactly "$0.01".
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopDiamondItem : MonoBehaviour
{
    public int id;
    public Text  price;
    private void OnEnable()
    {
        string localPrice = Purchaser.Instance.GetLocalPrice(GlobalConfig.CONSUM_IAP_BUNDLE[id - 1]);
        if (localPrice != string.Empty && localPrice !="$0.01")
        {
            price.text = localPrice;
        }
        else
        {
            price.text = GlobalConfig.IAP_PRICE[id - 1];
        }
    }
}

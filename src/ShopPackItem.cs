/*
 * Refreshes the price label of one shop pack each time it is enabled, preferring the store's
 * localized price over a fixed fallback table.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopPackItem : MonoBehaviour {

    public int id;
    public Text price;
    void OnEnable()
    {
		// id is one-based, so pack 1 reads index 0 of both price tables.
		var localPrice = Purchaser.Instance.GetLocalPrice (GlobalConfig.CONSUM_IAP_BUNDLE[id-1]);
		if (localPrice != string.Empty && localPrice != "$0.01") {
			price.text = localPrice;
		} else {
			price.text = GlobalConfig.IAP_PRICE [id - 1];
		}
    }
}

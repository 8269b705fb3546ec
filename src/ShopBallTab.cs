/*
 * Builds the ball shop grid once on Start: 24 items in 12 rows of two, stacked downward from the
 * anchor, each given an id and an unlock type before Setup. The first five rows list ids 14 to 23,
 * and the last seven list ids 0 to 13. Reload re-runs Setup on every item so the button states
 * follow the current unlocks and selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopBallTab : MonoBehaviour
{
    public RectTransform content;
    public GameObject anchor;
    public GameObject packBallPrefab;
    List<ShopBallItem> items = new List<ShopBallItem>();
    void Start()
    {
        int rows = 12;
        int height = 300;
        int width = 440;
        // 3600 units high, for 12 rows of 300.
        content.sizeDelta = new Vector2(content.sizeDelta.x, rows * height);
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                var newB = Instantiate(packBallPrefab);
                newB.transform.SetParent(content.transform);
                newB.transform.localScale = new Vector3(1, 1, 1);
                newB.transform.localPosition = new Vector3(anchor.transform.localPosition.x + j * width, anchor.transform.localPosition.y - i * height, 0);
                var item = newB.GetComponent<ShopBallItem>();
                // Row i gives ids 2i+14 and 2i+15; for example, row 0 gives 14 and 15.
                item.id = (i+7) * 2 + j;
                // Ids 14 to 17 unlock by reward video, and 18 to 23 with diamonds.
                if(item.id>=14 && item.id <= 17)
                {
                    item.unlockType = BALL_UNLOCK_TYPE.VIDEO;
                }
                else
                    item.unlockType = BALL_UNLOCK_TYPE.DIAMOND;
                item.Setup();
                items.Add(item);
            }
        }
        for (int i = 5; i < rows; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                var newB = Instantiate(packBallPrefab);

                newB.transform.SetParent(content.transform);
                newB.transform.localScale = new Vector3(1, 1, 1);
                newB.transform.localPosition = new Vector3(anchor.transform.localPosition.x + j * width, anchor.transform.localPosition.y - i * height, 0);
                var item = newB.GetComponent<ShopBallItem>();
                // Rows 5 to 11 give ids 0 to 13, starting with 0 and 1 in row 5, so every item in
                // this loop gets DIAMOND.
                item.id = (i - 5) * 2 + j;
                if (item.id >= 14 && item.id < 17)
                {
                    item.unlockType = BALL_UNLOCK_TYPE.VIDEO;
                }
                else
                    item.unlockType = BALL_UNLOCK_TYPE.DIAMOND;
                item.Setup();
                items.Add(item);
            }
        }
    }
    public void Reload()
    {
        for(int i=0; i<items.Count; i++)
        {
            items[i].Setup();
        }
    }

}

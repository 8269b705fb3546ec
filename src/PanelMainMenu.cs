/*
 * Builds and maintains a scrolling level-select grid that reuses a fixed pool of buttons. On each
 * enable, a coroutine waits for the end of the frame. The first time, it lays out ten rows of five
 * buttons in snake order; after that, it refreshes the existing buttons. In both cases it scrolls
 * the content so the player's current level sits near the bottom of the view. While the player
 * scrolls, FixedUpdate moves any row that has passed the lower or upper anchor to the opposite end
 * and renumbers it, keeping minY/maxY and minLevel/maxLevel in step. Selecting a level hides the
 * menu popup and loads that map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PanelMainMenu : MonoBehaviour
{
    public GameObject buttonSelectLevelPrefab;
    public List<ButtonSelectLevel> buttons = new List<ButtonSelectLevel>();
    public RectTransform content;
    public GameObject anchor;
    public GameObject anchorMinY, anchorMaxY;
    public List<Sprite> buttonSprites;
    /// <summary>
    /// Y positions of the bottom and top pooled rows; Init sets them, and each recycled row shifts
    /// both by 220.
    /// </summary>
    private float minY, maxY;
    /// <summary>
    /// Level offset of the bottom row, whose buttons show offset+1 to offset+5; it starts at 0 for
    /// levels 1 to 5.
    /// </summary>
    private int minLevel;
    /// <summary>
    /// Level offset of the top row; 45 matches the tenth row of the initial layout, which shows
    /// levels 46 to 50.
    /// </summary>
    private int maxLevel = 45;
    /// <summary>
    /// Set after the first Init, so later enables only call Reload instead of creating another 50
    /// buttons.
    /// </summary>
    private bool init = false;
    void OnEnable()
    {
        StartCoroutine(coDelayInit());
    }
    IEnumerator coDelayInit()
    {
        yield return new WaitForEndOfFrame();
        if (!init)
        {
            Init();
            init = true;
        }
        else
        {
            Reload();
        }
    }
    public void Reload()
    {
        // Re-runs Setup with each button's current id, so its state is refreshed without changing
        // which level it shows.
        for(int i=0; i<buttons.Count; i++)
        {
            var b = buttons[i];
            b.Setup(b.id);
        }

        content.anchoredPosition = Vector3.zero;
        Vector3 pos = content.anchoredPosition;
        // Shifts the content down 220 units per row of five beyond the second row. Example:
        // current level 23 gives 23/5 - 2 = 2, so y = -440; level 7 gives -1, so y = 220, which
        // the next line clamps to 0.
        pos.y -= (GManager.Instance.playerInfo.m_CurrentLevel / 5 - 2) * 220;
        if (pos.y > 0) pos.y = 0;
        content.anchoredPosition = pos;
    }
    void FixedUpdate()
    {
        // Each row is checked through its first button; the pool holds buttons.Count/5 rows.
        for (int row = 0; row < buttons.Count / 5; row++)
        {
            var b = buttons[row*5];
            // A row that fell below the lower anchor moves to the top: both bounds and both level
            // offsets advance by one row, which is 220 units and 5 levels.
            if (b.gameObject.transform.position.y < anchorMinY.transform.position.y)
            {
                maxY += 220;
                minY += 220;
                maxLevel += 5;
                minLevel += 5;
                int inc = 1;
                bool reversed = false;
                // Rows alternate direction: an offset ending in 5 marks an odd row, filled right
                // to left. Example: maxLevel 50 gives levels 51 to 55 left to right, and the next
                // row, at 55, gives 60 down to 56.
                if (maxLevel%10 == 5)
                {
                    reversed = true;                    
                }
                if (reversed == true)
                {
                    inc = 5;
                }
                for (int i = row * 5; i < row * 5 + 5; i++)
                {
                    Vector3 pos = buttons[i].GetComponent<RectTransform>().anchoredPosition;
                    // Only y changes, so the column x set by Init is kept.
                    pos.y = maxY;
                    buttons[i].GetComponent<RectTransform>().anchoredPosition = pos;
                    int newLevel = maxLevel + inc;
                    buttons[i].Setup(newLevel);
                    // Buttons for levels outside 1 to MAX_LEVEL are still placed and set up but
                    // hidden, so the pool can scroll past either end.
                    if (newLevel < 1 || newLevel > GlobalConfig.MAX_LEVEL)
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(true);
                    }
                    if (reversed)
                    {
                        inc--;
                    }
                    else
                    {
                        inc++;
                    }
                }
            }
            else if (b.gameObject.transform.position.y > anchorMaxY.transform.position.y)
            {
                maxY -= 220;
                minY -= 220;
                maxLevel -= 5;
                minLevel -= 5;
                int inc = 1;
                bool reversed = false;
                // C# % keeps the dividend's sign, so an offset of -5 gives -5; Abs lets it match 5
                // as well. With minLevel -5, the row gets levels 0 down to -4, all of them hidden.
                if (Mathf.Abs(minLevel%10) == 5)
                {
                    reversed = true;
                }
                if (reversed == true)
                {
                    inc = 5;
                }
                for (int i = row * 5; i < row * 5 + 5; i++)
                {
                    Vector3 pos = buttons[i].GetComponent<RectTransform>().anchoredPosition;
                    pos.y = minY;
                    buttons[i].GetComponent<RectTransform>().anchoredPosition = pos;
                    int newLevel = minLevel + inc;
                    buttons[i].Setup(newLevel);
                    if (newLevel <1 || newLevel > GlobalConfig.MAX_LEVEL )
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(true);
                    }
                    if (reversed)
                    {
                        inc--;
                    }
                    else
                    {
                        inc++;
                    }
                }
            }
        }
    }
    private void Init()
    {
        // Ten pooled rows of five, spaced 220 units vertically and 210 horizontally, stacked
        // upward from the anchor.
        int rows = 10;
        int height = 220;
        int width = 210;
        // The content height covers every level, not only the pooled rows, so the scroll range
        // reaches MAX_LEVEL.
        content.sizeDelta = new Vector2(content.sizeDelta.x, (GlobalConfig.MAX_LEVEL/5)*height);
        for(int i=0; i<rows; i++)
        {
            if (i%2==0)
            {
                for(int j=0; j<5; j++)
                {                    
                    var newB = Instantiate(buttonSelectLevelPrefab);
                    newB.transform.SetParent(content.transform);
                    newB.transform.localScale = new Vector3(1, 1, 1);
                    newB.transform.localPosition = new Vector3(anchor.transform.localPosition.x + j * width, anchor.transform.localPosition.y + i*height, 0);
                    int level = i * 5 + j+1;
                    var bScript = newB.GetComponent<ButtonSelectLevel>();
                    bScript.Setup(level);
                    buttons.Add(bScript);
                }
            }
            else
            {
                // Odd rows count levels down across the row: row 1 places 10 at j = 0 through 6 at
                // j = 4, continuing the snake from row 0's levels 1 to 5.
                int i_j = 4;
                for (int j = 0; j < 5; j++)
                {                    
                    var newB = Instantiate(buttonSelectLevelPrefab);
                    newB.transform.SetParent(content.transform);
                    newB.transform.localScale = new Vector3(1, 1, 1);
                    newB.transform.localPosition = new Vector3(anchor.transform.localPosition.x + j * width, anchor.transform.localPosition.y + i * height, 0);
                    int level = i * 5 + i_j+1; i_j--;
                    var bScript = newB.GetComponent<ButtonSelectLevel>();
                    bScript.Setup(level);
                    buttons.Add(bScript);
                }
            }
        }
        minY = anchor.GetComponent<RectTransform>().anchoredPosition.y;
        // The top row sits nine rows above the anchor, matching the initial maxLevel of 45.
        maxY = minY + height * 9;
        content.anchoredPosition = Vector3.zero;
        Vector3 pos = content.anchoredPosition;
        // Same scroll-to-current-level step as in Reload, with the same clamp to 0.
        pos.y -= (GManager.Instance.playerInfo.m_CurrentLevel /5-2)*220;
        if (pos.y > 0) pos.y = 0;
        content.anchoredPosition = pos;

    }
    public void OnSelectedMap(int map)
    {
        UIManager.Instance.HidePopup(PopupName.PopupMainMenu);
        GManager.Instance.LoadMap(map);
    }
}

/*
 * Level-select button that draws one level's number, its lock state, its earned stars and which
 * one of its narrows objects is visible. Tapping it opens the level only when the level is already
 * reachable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelectLevel : MonoBehaviour {

    public int id;
    public Text textLevel;
    public List<GameObject> stars;
    public Image imageBG;
    public List<GameObject> narrows;

    public void Setup(int _id)
    {
        id = _id;
        textLevel.text = id.ToString();
        int userLevel = GManager.Instance.playerInfo.m_CurrentLevel;
        int starLevel = 0;
        if(id >= 1 && id <= GlobalConfig.MAX_LEVEL)
        {
            starLevel = GManager.Instance.playerInfo.GetStarLevel(id);
        }
        
        if(id > userLevel)
        {
            // Sprite index 0 is for levels above the player's current level, 2 for the current
            // level and 1 for cleared levels.
            imageBG.sprite = PlayScene.Instance.panelMainMenu.buttonSprites[0];
        }
        else if (id == userLevel)
        {
            imageBG.sprite = PlayScene.Instance.panelMainMenu.buttonSprites[2];
        }
        else
        {
            imageBG.sprite = PlayScene.Instance.panelMainMenu.buttonSprites[1];
        }

        // Shows the first starLevel of the three stars, e.g. 2 stars activates stars[0] and
        // stars[1]; levels outside 1..MAX_LEVEL show none.
        for (int i =  0; i < 3; i++)
        {
            if(i < starLevel)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }

        // Picks one narrows entry from the level number. A last digit of 6 to 9 gives 0 and 0 to 5
        // gives 2, then any multiple of 5 overrides to 1, e.g. 7 → 0, 12 → 2, 10 and 15 → 1. The
        // final level gets -1, so every entry is hidden.
        int narrowid = 0;
        if (id % 10 > 5)
            narrowid = 0;
        else
            narrowid = 2;

        if (id % 5 == 0)
            narrowid = 1;

        if (id == GlobalConfig.MAX_LEVEL)
            narrowid = -1;

        for(int i = 0; i < narrows.Count; i++)
        {
            if(i == narrowid)
            {
                narrows[i].SetActive(true);
            }
            else
            {
                narrows[i].SetActive(false);
            }
        }
    }

    public void OnClick()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick, 1);
        int userLevel = GManager.Instance.playerInfo.m_CurrentLevel;
        // A tap on a level above the current level does nothing apart from the click sound.
        if (userLevel >= id)
        {

            PlayScene.Instance.panelMainMenu.OnSelectedMap(id);
        }
    }
}

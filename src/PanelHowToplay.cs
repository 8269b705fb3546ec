/*
 * Paged help screen that shows one page at a time and restarts at the first page on every enable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelHowToplay : MonoBehaviour
{
    public List<GameObject> pages;
    public Text textCount;
    public Button buttonBack;
    public Button buttonNext;
    int currentPage;

    private void OnEnable()
    {
        currentPage = 0;
        ShowPage(currentPage);
    }

    void ShowPage(int page)
    {
        for (int i = 0; i < pages.Count; i++)
        {
            if (i == page)
            {
                pages[i].SetActive(true);
            }
            else
            {
                pages[i].SetActive(false);
            }
        }
        // The page index is 0-based and the counter is 1-based, e.g. page 1 of four reads 2/4.
        textCount.text = (page + 1) + "/" + pages.Count;

        // Next is disabled on the last page and Back on the first, which is what keeps OnNext and
        // OnBack inside the pages list.
        if (currentPage == pages.Count - 1)
        {
            buttonNext.interactable = false;
        }
        else
        {
            buttonNext.interactable = true;
        }

        if (currentPage == 0)
        {
            buttonBack.interactable = false;
        }
        else
        {
            buttonBack.interactable = true;
        }
    }

    public void OnNext()
    {
        currentPage++;
        ShowPage(currentPage);
    }

    public void OnBack()
    {
        currentPage--;
        ShowPage(currentPage);
    }
}

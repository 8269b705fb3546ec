/*
 * Holds one canvas's popups and tracks the open ones as a stack. Init must run first: it registers
 * this canvas and its UIState with UIManager and collects UIPopup components from its direct
 * children, which ShowPopup and HidePopup then search by name. ShowPopup appends to
 * m_ListPopupOpening and HidePopup removes from it. The Escape key hides the most recently opened
 * popup or, when none is open, shows the quit popup. Showing or hiding the pause popup also stops
 * or restarts game time and swaps banner ads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UICanvas : MonoBehaviour {


	public UIState m_UIState;
	public List<UIPopup> m_ListUIPopup = new List<UIPopup>();
	public List<UIPopup> m_ListPopupOpening = new List<UIPopup>();
	public void Init()
	{
		UIManager.Instance.m_UIState = m_UIState;
		UIManager.Instance.m_CurrentCanvas = this;
		// Only direct children are scanned, so popups nested deeper are never found by name.
		foreach(Transform trans in transform)
		{
			if (trans.gameObject.GetComponent<UIPopup> ()) {
				UIPopup popup = trans.gameObject.GetComponent<UIPopup> ();
				m_ListUIPopup.Add (popup);
			}
		}
	}


	UIPopup GetPopup(PopupName popupName)
	{
		for (int i = 0; i < m_ListUIPopup.Count; i++) {
			UIPopup popup = m_ListUIPopup [i];
			if (popup.m_PopUpName == popupName) {
				return popup;
			}
		}
		return null;
	}

	void Update()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (m_ListPopupOpening.Count > 0) {
				// The last entry is the most recently shown popup, so Escape closes popups in
				// reverse order of opening.
				UIPopup popupTop = m_ListPopupOpening [m_ListPopupOpening.Count - 1];
				if (CanBack (popupTop.m_PopUpName)) {
					HidePopup (popupTop.m_PopUpName);
				}
			} else {
				ShowPopup (PopupName.PopupQuit);
			}
		}
	}

	/// <summary>
	/// Main menu, result, failed, continue, ingame and daily gift popups refuse Escape; on the main
	/// menu or ingame popup Escape shows the quit popup instead.
	/// </summary>
	bool CanBack(PopupName popupName)
	{
		if (popupName == PopupName.PopupMainMenu || popupName == PopupName.PopupResult || popupName == PopupName.PopupFailed || popupName == PopupName.PopupContinue || popupName == PopupName.PopupIngame || popupName == PopupName.PopupDailyGift) { 
			if (popupName == PopupName.PopupIngame || popupName == PopupName.PopupMainMenu) {
				UIManager.Instance.ShowPopup (PopupName.PopupQuit);
			}
			return false;
		}
		return true;
	}

    public void ShowPopup(PopupName popupName)
    {
		for (int i = 0; i < m_ListUIPopup.Count; i++) {
			UIPopup popup = m_ListUIPopup [i];
			if (popup.m_PopUpName == popupName) {
				// A popup that is already open is left alone, so it is never pushed twice.
				if (!m_ListPopupOpening.Contains (popup)) {
					if (popupName == PopupName.PopupPause) {
						// Pause freezes game time with timeScale 0 and swaps the normal banner for
						// the big one; HidePopup reverses both.
						Time.timeScale = 0;
						AdmobController.Instance.HideAdBanner ();
						AdmobController.Instance.ShowAdBigBanner ();
					}
                    m_ListPopupOpening.Add (popup);
                    popup.OnShow();
                }
				// The search stops at the first popup with this name, so later duplicates are
				// never shown.
				break;
			}
		}
    }

    public void RemoveFromOpening(UIPopup popup)
    {
        if (m_ListPopupOpening.Contains(popup))
        {
            m_ListPopupOpening.Remove(popup);
        }
    }

    public void HidePopup(PopupName popupName)
    {
		for (int i = 0; i < m_ListUIPopup.Count; i++) {
			UIPopup popup = m_ListUIPopup [i];
			if (popup.m_PopUpName == popupName) {
				// An inactive popup is skipped, so hiding a closed popup changes nothing.
				if (popup.gameObject.activeInHierarchy) {
					m_ListPopupOpening.Remove (popup);
					if (popupName == PopupName.PopupPause) {
						Time.timeScale = 1;
						GManager.Instance.Faster (0);
						AdmobController.Instance.ShowAdBanner ();
						AdmobController.Instance.HideAdBigBanner ();
					}
					// The popup may stay active after this call until its hide animation ends.
					popup.OnHide ();
				}
				break;
			}
		}
    }
    
}

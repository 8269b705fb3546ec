/*
 * One popup panel driven by an optional Animator: OnShow activates it and fires a Show trigger,
 * OnHide fires a Hide trigger, and Update deactivates it once the Animator reaches the End state.
 * The main menu, or a popup with no Animator, is hidden at once.
 */
using UnityEngine;

public class UIPopup : MonoBehaviour {

	public PopupName m_PopUpName;
	private Animator m_Anim;

	void Awake()
	{
		m_Anim = GetComponent<Animator> ();
	}

    void Update()
    {
		if (m_Anim) {
			// Checked every frame on layer 0; reaching End removes the popup from the opening list
			// and deactivates it.
			if (m_Anim.GetCurrentAnimatorStateInfo (0).IsName ("End")) {
				PlayScene.Instance.RemoveFromOpening (this);
				gameObject.SetActive (false);
			}
		}
    }

	public void OnShow()
	{
		gameObject.SetActive (true);
		if (!m_Anim) {
			m_Anim = GetComponent<Animator> ();
		}
		// The main menu is shown without its Show animation.
		if (m_Anim && m_PopUpName != PopupName.PopupMainMenu && m_Anim.enabled) {
			m_Anim.SetTrigger ("Show");
		}
	}

	public void OnHide()
	{
		if (!m_Anim) {
			m_Anim = GetComponent<Animator> ();
		}
		if (m_Anim && (m_PopUpName != PopupName.PopupMainMenu)) {
			if (m_Anim.enabled) {
				m_Anim.SetTrigger ("Hide");
			} else {
				gameObject.SetActive (false);
			}
		} else {
			PlayScene.Instance.RemoveFromOpening (this);
			gameObject.SetActive (false);
		}
	}
}

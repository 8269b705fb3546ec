/*
 * Plays a one-shot start animation when enabled, then after 1.5 seconds runs the follow-ups for
 * the current map (daily gift, tutorial, rate prompt) and deactivates itself.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class StartAnim : MonoBehaviour {

	public SkeletonGraphic anim;
	void OnEnable()
	{
		StartCoroutine (coHide ());
	}

	IEnumerator coHide()
	{
		yield return new WaitForEndOfFrame ();
		// Track 0 plays "animation" once without looping.
		anim.AnimationState.SetAnimation (0, "animation", false);
		yield return new WaitForSeconds (1.5f);
		if(!PlayScene.Instance.checkedDailyGift && GManager.Instance.currentMap == 2)
		{
			PlayScene.Instance.CheckDailyGift ();
		}
		if (GManager.Instance.currentMap == 1) {
			GManager.Instance.tutorial.Show ();
		}
		// Prompts for a rating on every tenth map (10, 20, 30...) only while the saved m_UserRate
		// is still 0.
		if (GManager.Instance.currentMap % 10 == 0 && GManager.Instance.playerInfo.m_UserRate == 0) {
			UIManager.Instance.ShowPopup (PopupName.PopupRateUs);
		}
		// Deactivating ends the sequence, so the next OnEnable starts it again from the beginning.
		gameObject.SetActive (false);
	}

}

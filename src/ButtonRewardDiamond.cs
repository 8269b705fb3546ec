/*
 * Polls every frame so that its own Button can be clicked only while a rewarded video is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRewardDiamond : MonoBehaviour {

	Button buttonWatch;
	// Use this for initialization
	void Start () {
		buttonWatch = GetComponent<Button> ();
	}

	void Update () {
		if (AdmobController.Instance.IsRewardVideoLoaded() == true) {
			buttonWatch.interactable = true;
		} else {
			buttonWatch.interactable = false;
		}
	}

	
}

/*
 * Scene-wide singleton that, on Awake, sets frame rate, quality, vsync and single touch, logs app
 * open to Firebase and starts the Facebook SDK. Popup requests are forwarded to whichever UICanvas
 * last registered itself through Init. Delayed popups are shown from a coroutine, and the failed
 * popup plays the lose sound first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 
using Firebase.Analytics;

public class UIManager : MonoBehaviour {

	public UIState m_UIState;
    public UICanvas m_CurrentCanvas;
	private static UIManager m_Instance;
	public static UIManager Instance
	{
		get
		{
			// Falls back to a scene search when read before Awake; Awake then sets it to itself.
			if (m_Instance == null) 
			{
				m_Instance = FindObjectOfType<UIManager> ();
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		m_Instance = this;
		Application.targetFrameRate = 60;
        QualitySettings.SetQualityLevel(0, true);
        QualitySettings.vSyncCount = 1;
        Input.multiTouchEnabled = false;
        //Firebase
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
        //Facebook
        Facebook.Unity.FB.Init();
	}



    public void ShowPopupWithDelay(PopupName popupName, float wait)
    {
        StartCoroutine(coShowPopup(popupName, wait));
    }

    IEnumerator coShowPopup(PopupName popupName, float wait)
    {
        yield return new WaitForSeconds(wait);
        if (popupName == PopupName.PopupFailed)
        {
            SoundManager.Instance.PlaySoundFx(SoundName.Lose, 1f);
        }
        ShowPopup(popupName);
    }

    /// <summary>
    /// Shows the popup.
    /// </summary>
    public void ShowPopup(PopupName popupName)
    {
        // m_CurrentCanvas stays null until a UICanvas runs Init, so calling this earlier throws.
        m_CurrentCanvas.ShowPopup(popupName);
    }




    /// <summary>
    /// Hides the popup.
    /// </summary>
    public void HidePopup(PopupName popupName)
    {
        m_CurrentCanvas.HidePopup(popupName);
    }

    /// <summary>
    /// Exits the game.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }

    public void OnShare()
    {
        StartCoroutine(coOnShare());
    }

    IEnumerator coOnShare()
	{
		yield return new WaitForEndOfFrame ();
    }
}

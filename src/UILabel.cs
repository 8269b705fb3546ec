using UnityEngine;
using UnityEngine.UI;

public class UILabel : MonoBehaviour {

	// Label name to display
	public LabelName m_LabelName;

    // Label component
	private Text m_Text;

    // We will update the label in each OnEnable
    void OnEnable()
    {
        // Text component need to be initialized for the first time with OnEnable function
        if(m_Text == null)
        {
            // The Text is cached on first enable.
            m_Text = GetComponent<Text>();
        }

        UpdateText();
    }

    void Update()
    {
        // The label is refreshed every frame, so values track changes without events.
        UpdateText();
    }

    void UpdateText()
    {
		// Nothing is drawn until GManager exists.
		if (GManager.Instance == null) {
			return;
		}
        // Update the text of Label
        switch (m_LabelName)
        {
			case LabelName.LabelScore:
				
				break;
			case LabelName.LabelHighScore:
				
				break;
			case LabelName.LabelStage:
				m_Text.text = "Stage - " + GManager.Instance.currentMap;
				break;
			case LabelName.LabelAllDiamond:
				m_Text.text = GManager.Instance.playerInfo.m_Diamond.ToString ();
				break;
			case LabelName.LabelAllStar:
				m_Text.text = GManager.Instance.playerInfo.m_Star.ToString ();
				break;
        }
    }
   
    public void SetTextLabel(string s)
    {
        // The Text is fetched here too, so this works even before OnEnable.
        m_Text = GetComponent<Text>();
        m_Text.text = s;
    }
}

/*
 * Adapts the orthographic camera and a UI CanvasScaler to the screen's height-to-width ratio,
 * once, in Awake. It also chooses which of two decoration lists is active. Tall screens widen the
 * camera's view and make the canvas match width, while shorter screens only swap the decorations.
 */
using UnityEngine;
using System.Collections.Generic;
public class CameraScaler : MonoBehaviour 
{
	public UnityEngine.UI.CanvasScaler m_Canvas;
	public List<GameObject> decos;
	public List<GameObject> decos2;
    /// <summary>
    /// Multiplier applied to the camera size; it keeps its serialized value when the ratio is 1.8
    /// or less.
    /// </summary>
    public float scale = 1f;

    public void OnBannerSizeUpdated(float bannerHeight)
    {

    }

    public void RestoreBottomPos()
    {
    }

    void Awake()
	{
		Camera cam = this.GetComponent<Camera>();
		float wHeight = Screen.height;
		float wWidth = Screen.width;
		float heightRatio = wHeight / wWidth;
		float baseCamSize = cam.orthographicSize;
        // Above 1.8, both bands do the same thing: scale is the ratio divided by 16/9. For
        // example, 2400x1080 gives 2.222 / 1.778 = 1.25, so the camera shows 25% more world.
        if (heightRatio > 1.8f)
        {
            if (heightRatio >= 2.1f)
            {
                scale = heightRatio / 1.77777778f;
                cam.orthographicSize = baseCamSize * scale;
                m_Canvas.matchWidthOrHeight = 0;
                for (int i = 0; i < decos.Count; i++)
                {
                    decos[i].SetActive(true);
                }
                for (int i = 0; i < decos2.Count; i++)
                {
                    decos2[i].SetActive(false);
                }
                return;
            }
            else
            {
                scale = heightRatio / 1.77777778f;
                cam.orthographicSize = baseCamSize * scale;
                m_Canvas.matchWidthOrHeight = 0;
                for (int i = 0; i < decos.Count; i++)
                {
                    decos[i].SetActive(true);
                }
                for (int i = 0; i < decos2.Count; i++)
                {
                    decos2[i].SetActive(false);
                }
                return;
            }
        }
        else
        {
			// Below 1.7 only decos2 is shown, and from 1.7 through 1.8 both lists are hidden; the
			// camera and canvas stay as set in the scene.
			if(heightRatio < 1.7f)
			{
				for (int i = 0; i < decos.Count; i++)
				{
					decos[i].SetActive(false);
				}
				for (int i = 0; i < decos2.Count; i++)
				{
					decos2[i].SetActive(true);
				}
				return;
			}
			else
			{
				for (int i = 0; i < decos.Count; i++)
				{
					decos[i].SetActive(false);
				}
				for (int i = 0; i < decos2.Count; i++)
				{
					decos2[i].SetActive(false);
				}
			}



        }
	}
}

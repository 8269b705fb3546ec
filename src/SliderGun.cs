/*
 * Touch area that calls GManager.OnSlideDown every frame while held and cancels the slide once the
 * pointer rises more than 4 world units above this object. Release is reported through OnSlideUp.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SliderGun : MonoBehaviour, IPointerDownHandler,IPointerUpHandler {

    bool touched = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        touched = true;
    }

    void Update()
    {
        if (touched == true)
        {
            Vector3 posWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (posWorld.y > transform.position.y + 4.0f)
            {
                GManager.Instance.OnCancleSlide();
                touched = false;
            }
            else
            {
                GManager.Instance.OnSlideDown();
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // After a cancel, touched is already false, so the release reports false.
        GManager.Instance.OnSlideUp(touched);
        touched = false;
    }
}

/*
 * Turns a slider's value into a star count and broadcasts it, and signals a first-click event on
 * pointer release.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ReturnPictureIndex : MonoBehaviour, IPointerUpHandler {

    public int index;

	public void ReturnIndex () {
        float value = GetComponent<UnityEngine.UI.Slider>().value;

        float starValue =  value * 5;

        // Rounds up, so a value of 0.5 gives 2.5 and then 3 stars.
        index = Mathf.CeilToInt(starValue);
        Reg.EventDispatcher.DispatchEvent<int>(AppEventType.UpdateRateStar, index);

	}

    public void OnPointerUp(PointerEventData eventData)
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.WhereOrNotFirstClick);
    }
}

/*
 * Forwards pointer clicks to the overridable OnSelfClicked, which does nothing here, but only
 * while the component is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 可点击的场景元素
/// </summary>
public class ClickableElement : MonoBehaviour, IPointerClickHandler
{
    public Image image;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (enabled)
        {
            OnSelfClicked();
        }
    }

    protected virtual void OnSelfClicked()
    {
    }
}

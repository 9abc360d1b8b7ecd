/*
 * Toggles a desk between closed and open sprites on a button click, showing the desk image's
 * children only while it is open. Clicks are ignored while TriggerElement.isDoElementAnim is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeskAnimController : MonoBehaviour
{
    [SerializeField]
    private Button interactDeskButton;

    [SerializeField]
    private Image deskImgae;

    [SerializeField]
    private Sprite open;

    [SerializeField]
    private Sprite close;

    private bool isOpened;

    private void Awake()
    {
        deskImgae.sprite = close;
        OnChanged(false);
        interactDeskButton.onClick.AddListener(OnDeskClick);
    }

    private void OnDeskClick()
    {
        if (TriggerElement.isDoElementAnim)
            return;
        // The sprite and children are set from the old flag before it flips, so a closed desk gets
        // the open sprite and visible children.
        deskImgae.sprite = isOpened ? close : open;
        OnChanged(!isOpened);
        isOpened = !isOpened;
    }

    private void OnChanged(bool isopen)
    {
        foreach (Transform t in deskImgae.transform)
        {
            if (t != null)
            {
                t.gameObject.SetActive(isopen);
            }
        }

        // This re-enables the button in case it is a child of the desk image.
        interactDeskButton.gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        if (interactDeskButton != null)
        {
            interactDeskButton.onClick.RemoveAllListeners();
        }
    }
}

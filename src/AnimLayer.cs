/*
 * Singleton layer holding spawned animation children and a close button whose click is passed to
 * CurrentElement; Clear destroys the children, forgets the element and stops the button catching
 * clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimLayer : MonoSingleton<AnimLayer>
{
    [SerializeField]
    private Button closeButton;

    public TriggerElement CurrentElement;

    public void Clear()
    {
        CurrentElement = null;
        foreach (Transform child in transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        SetCloseButton(false);
    }

    public void SetCloseButton(bool isButtonOpen = false)
    {
        // Toggles whether the button image receives raycasts, which is separate from the button's
        // interactable flag set by SetCloseButtonInteractable.
        closeButton.GetComponent<Image>().raycastTarget = isButtonOpen;
    }

    public void SetCloseButtonInteractable(bool isOpen = false)
    {
        closeButton.interactable = isOpen;
    }

    void Start()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    void OnCloseButtonClick()
    {
        if (null != CurrentElement)
        {
            CurrentElement.DoOnSelfClicked();
        }
    }
}

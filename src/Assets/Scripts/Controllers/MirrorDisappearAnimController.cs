/*
 * Fades an image to transparent over 0.22 seconds when a button is clicked, then deactivates both
 * the button and the image, so the effect plays once. Clicks are ignored while
 * TriggerElement.isDoElementAnim is true.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MirrorDisappearAnimController : MonoBehaviour
{
    [SerializeField] private Image glass;
    [SerializeField] private Button mirrorCloseButton;

    private Sequence tweener;

    private void Awake()
    {
        UnityUtil.SetAlpha(glass, 1);
        mirrorCloseButton.onClick.AddListener(OnCloseMirrorClick);
    }

    private void OnCloseMirrorClick()
    {
        if (TriggerElement.isDoElementAnim) return;

        tweener = DOTween.Sequence();
        tweener.Append(glass.DOFade(0, 0.22f));
        tweener.AppendCallback(() =>
        {
            // The null checks cover either object being destroyed before the fade ends.
            if (mirrorCloseButton != null) mirrorCloseButton.gameObject.SetActive(false);
            if (glass != null) glass.gameObject.SetActive(false);
        });
    }

    private void OnDestroy()
    {
        if(mirrorCloseButton != null) mirrorCloseButton.onClick.RemoveAllListeners();
    }
}

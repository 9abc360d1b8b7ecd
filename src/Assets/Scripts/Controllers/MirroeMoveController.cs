/*
 * Rotates a mirror to 70 degrees around z with an elastic tween on one click, and snaps it back to
 * zero rotation on the next. Clicks are ignored while TriggerElement.isDoElementAnim is true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MirroeMoveController : MonoBehaviour
{
    [SerializeField] private GameObject mirrorParent;
    [SerializeField] private Button mirrorCloseButton;
    
    /// <summary>
    /// Starts true, so the first click runs the rotate branch.
    /// </summary>
    private bool isOpen;
    private Sequence tweener;

    private void Awake()
    {
        isOpen = true;
        mirrorParent.transform.rotation = Quaternion.Euler(Vector3.zero);
        mirrorCloseButton.onClick.AddListener(OnCloseMirrorClick);
    }

    public void OnCloseMirrorClick()
    {
        if (TriggerElement.isDoElementAnim) return;

        if (isOpen)
        {
            tweener = DOTween.Sequence();
            tweener.Append(mirrorParent.transform.DORotate(new Vector3(0, 0, 70), 2.4f).SetEase(Ease.OutElastic));
        }
        if (!isOpen)
        {
            // Killing the sequence first stops a rotation that is still running from overriding
            // the reset below.
            tweener.Kill();
            tweener = null;

            mirrorParent.transform.rotation = Quaternion.Euler(Vector3.zero);
        }

        isOpen = !isOpen;
    }

    private void OnDestroy()
    {
        if(mirrorCloseButton != null) mirrorCloseButton.onClick.RemoveAllListeners();
    }
}

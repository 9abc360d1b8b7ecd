/*
 * Pops up a clue panel. Awake collapses it and stretches the close button over the screen.
 * ShowClue waits, calls onMove, starts the light spinning, scales in, holds for two seconds,
 * scales out and destroys the object. The close button destroys it early, and OnDestroy kills both
 * tweens before invoking onDestory.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Clues : MonoBehaviour
{
    [SerializeField] private Image light;
    [SerializeField] private Button closeButton;

    private Sequence anim;

    private Sequence rotateTweener;

    public Action onDestory;

    void Awake()
    {
        // Vector3.forward has zero x and y, so the panel stays invisible until the sequence scales
        // it to one.
        transform.localScale = Vector3.forward;
        closeButton.GetComponent<RectTransform>().sizeDelta = Reg.ScreenSize;
        closeButton.onClick.AddListener(closeButtonCliked);
    }

    public void ShowClue(Sprite clue)
    {
        anim = DOTween.Sequence();

        anim.AppendInterval(0.55f);

        anim.AppendCallback(() => { onMove(); RotateAnim();
        });
        anim.Append(transform.DOScale(Vector3.one, 0.25f));
        anim.AppendInterval(2f);
        anim.Append(transform.DOScale(Vector3.zero, 0.25f));
        anim.OnComplete(() => { Destroy(gameObject); });
    }

    public Action onMove;

    void RotateAnim()
    {
        rotateTweener = DOTween.Sequence();
        // Two linear half-turns of 3 seconds each, looped without end, make one full turn every 6
        // seconds.
        rotateTweener.Append(light.transform.DORotate(new Vector3(0, 0, -180), 3, RotateMode.Fast)
            .SetEase(Ease.Linear));
        rotateTweener.Append(light.transform.DORotate(new Vector3(0, 0, -360), 3, RotateMode.Fast)
            .SetEase(Ease.Linear));
        rotateTweener.SetLoops(-1);
    }

    void OnDestroy()
    {
        if (anim != null)
        {
            // Killing without completing keeps the OnComplete Destroy from running again while the
            // object is being destroyed.
            anim.Kill(false);
            anim = null;
        }

        if (rotateTweener != null)
        {
            rotateTweener.Kill(false);
            rotateTweener = null;
        }

        closeButton.onClick.RemoveAllListeners();

        if (onDestory != null)
        {
            onDestory();
        }
    }

    void closeButtonCliked()
    {
        Destroy(gameObject);
    }
}

/*
 * Blinking underline for the current letter cell. StartAnim sets it opaque, then loops forever a
 * fade to 0 and back to 1, half a second each. StopAnim kills the loop and hides it at alpha 0,
 * while Dispose only kills the loop and leaves the alpha as it was.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 字母格的下划线光标：当前格闪烁
/// </summary>
public class Cursor : MonoBehaviour
{
    [SerializeField] private Image image;

    private Sequence tweener;

    public void SetAlpha(float alpha)
    {
        UnityUtil.SetAlpha(image, alpha);
    }

    public void StartAnim()
    {
        KillTweener();
        SetAlpha(1);
        tweener = DOTween.Sequence();
        tweener.Append(image.DOFade(0, 0.5f));
        tweener.Append(image.DOFade(1, 0.5f));
        tweener.SetLoops(-1);
    }

    public void StopAnim()
    {
        KillTweener();
        SetAlpha(0);
    }

    public void Dispose()
    {
        KillTweener();
    }

    private void KillTweener()
    {
        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }
    }
}

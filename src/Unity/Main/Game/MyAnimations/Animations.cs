/*
 * Static helpers that start DOTween tweens on a transform's world position or uniform scale, or on
 * the alpha of a CanvasGroup or Image. Each uses a linear ease unless another is passed, and
 * returns the tween so callers can add it to a sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Animations
{
    public static Tweener MoveAnim(Transform myTransform, Vector3 position, float time, Ease ease = Ease.Linear)
    {
        return myTransform.DOMove(position, time).SetEase(ease);
    }

    /// <summary>
    /// A single float scales all three axes, so 0.5 halves width, height and depth together.
    /// </summary>
    public static Tweener ScaleAnim(Transform myTransform, float scale, float time, Ease ease = Ease.Linear)
    {
        return myTransform.DOScale(scale, time).SetEase(ease);
    }

    public static Tweener FadeAnim(CanvasGroup myCanvasGroup, float pellucidity, float time, Ease ease = Ease.Linear)
    {
        return myCanvasGroup.DOFade(pellucidity, time).SetEase(ease);
    }

    public static Tweener FadeAnim(Image myImage, float pellucidity, float time, Ease ease = Ease.Linear)
    {
        return myImage.DOFade(pellucidity, time).SetEase(ease);
    }
}

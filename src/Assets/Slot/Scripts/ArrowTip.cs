/*
 * Bobs an arrow image up and down as a UI hint, using one looping tween sequence kept in a field
 * so that repeated PlayAnim calls don't stack tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ArrowTip : MonoBehaviour
{
    [SerializeField]
    private Image barImage;

    [SerializeField]
    private Image arrowImage;

    private Sequence tweener;

    void OnDestroy()
    {
        tweener.Kill();
        tweener = null;
    }

    public void PlayAnim()
    {
        if (tweener == null)
        {
            tweener = DOTween.Sequence();
            // Each cycle moves the arrow to y=35 over 0.25 s and back to y=25 over 0.25 s, and
            // SetLoops(-1) repeats it until it is killed.
            tweener.Append(arrowImage.rectTransform.DOAnchorPosY(35f, 0.25f));
            tweener.Append(arrowImage.rectTransform.DOAnchorPosY(25f, 0.25f));
            tweener.SetLoops(-1);
        }
    }

    public void StopAnim()
    {
        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }
        // Snaps the arrow to the rest height of 25, the sequence's low point, and keeps its x.
        arrowImage.rectTransform.anchoredPosition = new Vector2(arrowImage.rectTransform.anchoredPosition.x, 25);
    }
}

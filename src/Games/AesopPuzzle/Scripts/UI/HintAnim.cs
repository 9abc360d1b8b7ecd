/*
 * Flies a hint marker along a curved path while it fades in and spins one full turn, pops its
 * scale, then settles and destroys its own GameObject, so each instance plays only once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintAnim : MonoBehaviour
{
    public RectTransform MyTransform;

    [SerializeField]
    protected RectTransform containerTransform; 
    [SerializeField]
    protected CanvasGroup canvasGroup;
    [SerializeField]
    protected Image bgImage;
    
    protected Sequence tweener;
    public void StartWith(Vector3 fromPosition, Vector3 toPosition,TweenCallback callback = null)
    {
        var start = fromPosition;
        var end = toPosition;
        // The middle control point is lifted 1.5 units above the midpoint, so the path arcs upward
        // between start and end.
        var mid = (start + end) * 0.5f;
        var pathPosition = PathGenerator.GetSmoothPoints(new[] { start, mid + Vector3.up * 1.5f, end}, 20);
        
        canvasGroup.alpha = 0f;
        containerTransform.position = fromPosition;
        
        tweener = DOTween.Sequence();
        
        tweener.Append(
            containerTransform.DOPath(pathPosition.ToArray(), 0.5f)
        );
        tweener.Join(
            canvasGroup.DOFade(0.8f, 0.4f)
                .SetDelay(0.1f)
        );
            
        // The callback fires when the 0.5 s move ends, before the scale pop.
        if (callback != null)
            tweener.AppendCallback(callback);
        
        tweener.Append(
            containerTransform.DOScale(new Vector3(1.25f, 1.25f, 1f), 0.15f)
        );
        
        // Rotations of 135 + 135 + 90 degrees over 0.2 + 0.2 + 0.15 s make one full turn in 0.55
        // s. Inserted at time 0, the turn runs alongside the move and the scale-up, which end at
        // 0.65 s, so it does not lengthen the sequence.
        var sequence = DOTween.Sequence();
        sequence.Append(
            containerTransform.DOBlendableLocalRotateBy(Vector3.forward * 135f, 0.2f)
        );
        sequence.Append(
            containerTransform.DOBlendableLocalRotateBy(Vector3.forward * 135f, 0.2f)
        );
        sequence.Append(
            containerTransform.DOBlendableLocalRotateBy(Vector3.forward * 90f, 0.15f)
        );
        
        tweener.Insert(
            0f,
            sequence
        );

        
        
        // This step starts at 0.65 s, so the whole sequence ends at 0.75 s.
        tweener.Append(
            containerTransform.DOScale(Vector3.one, 0.1f)
        );
        tweener.Join(
            canvasGroup.DOFade(0.6f, 0.1f)
        );
        
        tweener.OnComplete(()=>
        {
            Destroy(this.gameObject);
        });
    }
}

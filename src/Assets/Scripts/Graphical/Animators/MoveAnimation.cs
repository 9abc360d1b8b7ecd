/*
 * Slides a UI element in from one side with an overshoot-and-settle bounce, and slides it back
 * out. Awake records the element's resting coordinate on the chosen axis and moves it length units
 * off toward that side, so the element starts hidden. Show and Dismiss then tween relative to that
 * recorded value. Each call kills the current sequence before building a new one, so a Dismiss
 * that interrupts a Show takes over from wherever the element is.
 */
using UnityEngine;
using DG.Tweening;

public class MoveAnimation : MonoBehaviour
{
    [SerializeField] private RectTransform myTransform;
    /// <summary>
    /// Direction is read in Awake, so changing it afterwards leaves originValue recorded on the
    /// wrong axis or side.
    /// </summary>
    public Direction direction;

    public float length = 190;
    public float distance = 30;
    public float delayTime = 0.4f;

    /// <summary>
    /// Holds the resting x for Left and Right, and the resting y for Bottom and Top.
    /// </summary>
    private float originValue;

    private Sequence sequence;

    private void Awake()
    {
        if (null == myTransform)
        {
            myTransform = GetComponent<RectTransform>();
        }

        switch (direction)
        {
            case Direction.Left:
                originValue = myTransform.anchoredPosition.x;
                myTransform.anchoredPosition = new Vector2(originValue - length, myTransform.anchoredPosition.y);
                break;
            case Direction.Right:
                originValue = myTransform.anchoredPosition.x;
                myTransform.anchoredPosition = new Vector2(originValue + length, myTransform.anchoredPosition.y);
                break;
            case Direction.Bottom:
                originValue = myTransform.anchoredPosition.y;
                myTransform.anchoredPosition = new Vector2(myTransform.anchoredPosition.x, originValue - length);
                break;
            case Direction.Top:
                originValue = myTransform.anchoredPosition.y;
                myTransform.anchoredPosition = new Vector2(myTransform.anchoredPosition.x, originValue + length);
                break;
        }
    }

    private void OnDestroy()
    {
        sequence.Kill();
        sequence = null;
    }

    public void Show()
    {
        sequence.Kill();
        sequence = null;
        sequence = DOTween.Sequence();
        switch (direction)
        {
            case Direction.Left:
                // This zero-duration step jumps to the hidden start, so every Show replays from
                // off screen, even if called while visible.
                sequence.Append(myTransform.DOAnchorPosX(originValue - length, 0));
                // With the defaults (delayTime 0.4, distance 30, length 190, Left), x jumps to
                // origin-190. It overshoots to origin+30 in 0.2 s, swings to origin-10 in 0.1 s,
                // and settles at origin in 0.1 s, for a total of delayTime.
                sequence.Append(myTransform.DOAnchorPosX(originValue + distance, delayTime / 4 * 2)
                    .SetEase(Ease.OutQuart));
                sequence.Append(myTransform.DOAnchorPosX(originValue - distance / 3f, delayTime / 4)
                    .SetEase(Ease.InOutCubic));
                sequence.Append(myTransform.DOAnchorPosX(originValue, delayTime / 4)
                    .SetEase(Ease.InQuad));
                break;
            case Direction.Right:
                // Right and Top mirror Left and Bottom: the element starts on the positive side,
                // so the overshoot lands on the negative side.
                sequence.Append(myTransform.DOAnchorPosX(originValue + length, 0));
                sequence.Append(myTransform.DOAnchorPosX(originValue - distance, delayTime / 4 * 2)
                    .SetEase(Ease.OutQuart));
                sequence.Append(myTransform.DOAnchorPosX(originValue + distance / 3f, delayTime / 4)
                    .SetEase(Ease.InOutCubic));
                sequence.Append(myTransform.DOAnchorPosX(originValue, delayTime / 4)
                    .SetEase(Ease.InQuad));
                break;
            case Direction.Bottom:
                sequence.Append(myTransform.DOAnchorPosY(originValue - length, 0));
                sequence.Append(myTransform.DOAnchorPosY(originValue + distance, delayTime / 4 * 2)
                    .SetEase(Ease.OutQuart));
                sequence.Append(myTransform.DOAnchorPosY(originValue - distance / 3f, delayTime / 4)
                    .SetEase(Ease.InOutCubic));
                sequence.Append(myTransform.DOAnchorPosY(originValue, delayTime / 4)
                    .SetEase(Ease.InQuad));
                break;
            case Direction.Top:
                sequence.Append(myTransform.DOAnchorPosY(originValue + length, 0));
                sequence.Append(myTransform.DOAnchorPosY(originValue - distance, delayTime / 4 * 2)
                    .SetEase(Ease.OutQuart));
                sequence.Append(myTransform.DOAnchorPosY(originValue + distance / 3f, delayTime / 4)
                    .SetEase(Ease.InOutCubic));
                sequence.Append(myTransform.DOAnchorPosY(originValue, delayTime / 4)
                    .SetEase(Ease.InQuad));
                break;
        }
    }

    public void Dismiss(TweenCallback callback = null)
    {
        sequence.Kill();
        sequence = null;
        sequence = DOTween.Sequence();
        switch (direction)
        {
            case Direction.Left:
                // Dismiss uses a single step over the full delayTime, from the current position
                // back to the hidden offset set in Awake.
                sequence.Append(myTransform.DOAnchorPosX(originValue - length, delayTime));
                break;
            case Direction.Right:
                sequence.Append(myTransform.DOAnchorPosX(originValue + length, delayTime));
                break;
            case Direction.Bottom:
                sequence.Append(myTransform.DOAnchorPosY(originValue - length, delayTime));
                break;
            case Direction.Top:
                sequence.Append(myTransform.DOAnchorPosY(originValue + length, delayTime));
                break;
        }

        if (callback != null)
        {
            // The callback fires only if this sequence completes. A later Show or Dismiss kills it
            // first, so the callback is then skipped.
            sequence.OnComplete(callback);
        }
    }

    public enum Direction
    {
        Left,
        Right,
        Bottom,
        Top
    }
}

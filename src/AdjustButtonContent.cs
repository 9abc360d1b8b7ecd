/*
 * Gives a button a pressed feel: on pointer down, every assigned content object tweens down by
 * contentMoveOffset, and on pointer up or exit it tweens back up. The one movedDown flag pairs
 * each down move with exactly one up move, so a release after the pointer has already left does
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class AdjustButtonContent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public GameObject content;

    public GameObject[] contents;

    public float contentMoveOffset = 6f;

    /// <summary>
    /// True between a down move and its matching up move; it keeps repeated pointer events from
    /// stacking offsets.
    /// </summary>
    private bool movedDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!movedDown)
        {
            MoveDown();
            movedDown = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (movedDown)
        {
            MoveUp();
            movedDown = false;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (movedDown)
        {
            MoveUp();
            movedDown = false;
        }
    }

    /// <summary>
    /// 向下移动
    /// </summary>
    void MoveDown()
    {
        if (content != null)
        {
            // Completing any running tween first puts the object at its final position, so the
            // offset is measured from there: from y 0, a quick press then release goes to -6 and
            // back to 0 with no drift.
            content.transform.DOKill(true);
            content.transform.DOLocalMoveY(content.transform.localPosition.y - contentMoveOffset, 0.1f);
        }

        if (contents != null)
        {
            foreach (GameObject content in contents)
            {
                if (content != null)
                {
                    content.transform.DOKill(true);
                    content.transform.DOLocalMoveY(content.transform.localPosition.y - contentMoveOffset, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// 向上移动
    /// </summary>
    void MoveUp()
    {
        if (content != null)
        {
            content.transform.DOKill(true);
            content.transform.DOLocalMoveY(content.transform.localPosition.y + contentMoveOffset, 0.1f);
        }

        if (contents != null)
        {
            foreach (GameObject content in contents)
            {
                if (content != null)
                {
                    content.transform.DOKill(true);
                    content.transform.DOLocalMoveY(content.transform.localPosition.y + contentMoveOffset, 0.1f);
                }
            }
        }
    }
}

/*
 * Fades selfRawImage in once target reaches targetPos.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OtherAnimTrigger : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private Transform targetPos;
    [SerializeField] private RawImage selfRawImage;

    private bool isDoAnim;

    void Update()
    {
        if (isDoAnim)
        {
            return;
        }

        // Being within 0.1 world units on both x and y counts as arrived, and z is ignored. Once
        // the 0.5 second fade starts, isDoAnim stops all later checks.
        if (null != target && null != targetPos)
        {
            bool x = Mathf.Abs(targetPos.position.x - target.position.x) < 0.1f;
            bool y = Mathf.Abs(targetPos.position.y - target.position.y) < 0.1f;
            if (x && y)
            {
                selfRawImage.DOFade(1f, 0.5f);
                isDoAnim = true;
            }
        }
    }
}
